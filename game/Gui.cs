/*
 * Draws an on-screen speed and help panel and, when enabled, touch buttons that drive the 3D car
 * by writing the static control fields of Move (axisH and the move, handbrake and flip flags).
 * Update copies the per-instance touch toggle into the static TouchButtonsEnabledGlobal, which
 * Move.CalculateVelocity reads each physics step to choose between the axisH fallback and raw
 * keyboard input. OnGUI handles the buttons on every GUI pass, so holding a RepeatButton keeps its
 * flag set and releasing it clears the flag on a later pass.
 */
using UnityEngine;

public class Gui : MonoBehaviour {
    //GUI statistic showing car's data
    public bool GuiEnabled = true;	

	// boolen to show and hide UI
	public static bool TouchButtonsEnabledGlobal;
    /// <summary>
    /// Set by the two toggle buttons in OnGUI; it reaches Move only after the next Update copies it
    /// into the static field.
    /// </summary>
    public bool TouchButtonsEnabledLocal;

    //Style
    public GUIStyle TransparentStyle;

	//Container holds textures for UI items
    public Texture LeftBtnTexture;
    public Texture RightBtnTexture;
    public Texture HandbrakeBtnTexture;
    public Texture FlipBtnTexture;
    public Texture ResetBtnTexture;

	void  Update () {
		//allow changes to come into effect globaly
		TouchButtonsEnabledGlobal = TouchButtonsEnabledLocal;
    }
	void  OnGUI () {
        if (GuiEnabled) {
            GUI.Box(new Rect(40, 40, 160, 60), "Statistics");
            GUI.Label(new Rect(50, 60, Screen.width, Screen.height), "Current speed: " + Move.CurrentSpeed + " Km/h");
			
            GUI.Box(new Rect(40, Screen.height - 130, 250, 120), "Steering");
            GUI.Label(new Rect(50, Screen.height - 100, Screen.width, Screen.height), "'A' or 'Left arrow' - Move back/brake");
            GUI.Label(new Rect(50, Screen.height - 85, Screen.width, Screen.height), "'D' or 'Right arrow' - Move forward/gas");
            GUI.Label(new Rect(50, Screen.height - 70, Screen.width, Screen.height), "'Space' - Handbrake");
            GUI.Label(new Rect(50, Screen.height - 55, Screen.width, Screen.height), "'R' - Reload level");
            GUI.Label(new Rect(50, Screen.height - 40, Screen.width, Screen.height), "'Z' - Flip the car");
        }
		
		// Only draw on screen if we've enabled TouchButtonsEnabled
        if(TouchButtonsEnabledLocal) {
            //  Check if the button assets are assigned
            if (LeftBtnTexture == null || RightBtnTexture == null || HandbrakeBtnTexture == null || FlipBtnTexture == null || ResetBtnTexture == null) {
                // Returning here also skips drawing the on/off toggle buttons for this pass, so no
                // touch control appears until all five textures are assigned.
                Debug.LogError("Please assign all button textures in the inspector!");
                return;
            }

            //horizontal pad
            if (GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 150, 80, 80), LeftBtnTexture, TransparentStyle)) {
                Move.axisH = -1;
                Move.CarMoveLeft = true;
                Move.CarMoveRight = false;
                // Because of the else-if, the right button would not be drawn while left is held;
                // this call only keeps it visible, and its result is ignored.
                GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 150, 80, 80), RightBtnTexture, TransparentStyle);
            } else if (GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 150, 80, 80), RightBtnTexture, TransparentStyle)) {
                Move.axisH = 1;
                Move.CarMoveRight = true;
                Move.CarMoveLeft = false;
                // Redraws the left button for the same reason, so both arrows stay on screen
                // whichever one is pressed.
                GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 150, 80, 80), LeftBtnTexture, TransparentStyle);
            } else {
                // With no arrow held, axisH is zeroed, so Move's InputGetAxis returns 0 when the
                // keyboard axis is also idle.
                Move.axisH = 0;
                Move.CarMoveLeft = false;
                Move.CarMoveRight = false;
            }

            //handbrake
            if (GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 250, 80, 80), HandbrakeBtnTexture, TransparentStyle))
                Move.CarHandbrake = true;
            else
                Move.CarHandbrake = false;

            //flip car if turned
            if (GUI.RepeatButton(new Rect(Screen.width - 120, Screen.height - 350, 80, 80), FlipBtnTexture, TransparentStyle))
                Move.CarFlip = true;
            else
                Move.CarFlip = false;

            //reload level
            if (GUI.RepeatButton(new Rect(Screen.width - 230, Screen.height - 350, 80, 80), ResetBtnTexture, TransparentStyle))
                Application.LoadLevel(Application.loadedLevel);
        }

		//enable disable touch buttons to control car
        if (GUI.Button(new Rect(Screen.width - 230, Screen.height - 60, 90, 30), "Touch btn on"))
            TouchButtonsEnabledLocal = true;

        if (GUI.Button(new Rect(Screen.width - 130, Screen.height - 60, 90, 30), "Touch btn off"))
            TouchButtonsEnabledLocal = false;
    }
}
