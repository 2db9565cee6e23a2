/*
 * Runs the 2D game's HUD, pause screen, game-over screen and a two-half touch control that drives
 * Move2D through its static fields. Update derives the shown speed and distance from
 * Move2D.CurrentSpeed, saves new records to PlayerPrefs and toggles pause on Escape through
 * Time.timeScale. gover arrives by SendMessage when the car hits the bottom; it stops the car and
 * asks the "ads" object for an ad once. OnGUI draws one of three states on a layout fixed at
 * 1280x800 and scaled to the screen.
 */
using UnityEngine;

public class Gui2D : MonoBehaviour {
    /// <summary>
    /// OnGUI scales every rect by screen size over these values; at 1920x1080 the factors are 1.5
    /// and 1.35.
    /// </summary>
    private float native_width = 1280; //we take the width from the resolution we have desined  
    private float native_height = 800; //we take the height from the resolution we have desined

    public GUIStyle mtStyle, chalang, speedStyle, disStyle, pauseBtn, resumeBtn, restartBtn, menuBtn, goStyle;

    public Texture kala, pauseBg, goBg;
    public GameObject ads;

    public static bool TouchButtonsEnabledGlobal;
    private bool isPaused, isGameOver;

    private int meriSpeed, topSpeed;
    private float dis, bdis;

    public bool isads, adsCalling, isAdsMobCall;

    void Start() {
        Time.timeScale = 1;
        topSpeed = PlayerPrefs.GetInt("topspeed", 0);
        bdis = PlayerPrefs.GetFloat("bestdistance", 0f);
    }

    void Update() {
        if (ads == null)
            ads = GameObject.Find("ads");
        // Forced true every frame, so Move2D.CalculateVelocity always takes the touch path, where
        // axisH stands in for an idle keyboard axis.
        TouchButtonsEnabledGlobal = true;
        // Integer division: 121 km/h from Move2D shows as 60.
        meriSpeed = Move2D.CurrentSpeed / 2;
        // Update keeps running while Time.timeScale is 0, hence the pause check; each frame adds
        // shown speed over 150000, so 60 adds 0.0004.
        if (!isPaused)
            dis += meriSpeed / 150000f;

        if (meriSpeed > topSpeed)
        {
            topSpeed = meriSpeed;
            PlayerPrefs.SetInt("topspeed", topSpeed);
        }
        if (dis > bdis)
        {
            bdis = dis;
            PlayerPrefs.SetFloat("bestdistance", bdis);
        }

        if (Input.GetKeyUp(KeyCode.Escape) && !isGameOver)
        {
            if (isPaused)
            {
                Time.timeScale = 1;
                isPaused = false;
                adsCalling = false;
            }
            else
            {
                Time.timeScale = 0;
                isPaused = true;
            }

        }
    }

    public void gover()
    {
        isGameOver = true;
        // isads limits the ad request to once, even if gover is sent again.
        if (!isads)
        {
            isads = true;
            if (ads != null)
                ads.SendMessage("AdsCallReceive", 1);
        }
        // Holds the handbrake and zeroes the drive axis so the car stops responding once the game
        // is over.
        Move2D.CarHandbrake = true;
        Move2D.axisH = 0;
        Move2D.CarMoveRight = false;
    }

    void OnGUI() {
        // While the stored "adsCall" value is 1 nothing is drawn, including the touch areas, so
        // Move2D keeps its last flags.
        if (PlayerPrefs.GetInt("adsCall") == 1)
        {
            return;
        }

        float scale_x = Screen.width / native_width;
        float scale_y = Screen.height / native_height;
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(scale_x, scale_y, 1));

        if (isGameOver)
        {
            GUI.DrawTexture(new Rect(348, 230, 584, 340), goBg);
            GUI.Label(new Rect(348, 350, 584, 50), "Distance Covered: " + dis.ToString("F1") + " Km", goStyle);
            if (GUI.Button(new Rect(510, 430, 100, 100), "", menuBtn))
            {
                Application.LoadLevel("menu");
            }
            if (GUI.Button(new Rect(670, 430, 100, 100), "", restartBtn))
                Application.LoadLevel(Application.loadedLevelName);
        }
        else if (isPaused)
        {
            GUI.DrawTexture(new Rect(345, 268, 590, 264), pauseBg);
            // adsCalling limits the ad request to once per pause; both resume paths clear it.
            if (!adsCalling)
            {
                adsCalling = true;
                if (ads != null)
                    ads.SendMessage("AdsCallReceive", 1);
            }
            if (GUI.Button(new Rect(450, 390, 100, 100), "", menuBtn))
            {
                Application.LoadLevel("menu");
            }
            if (GUI.Button(new Rect(590, 390, 100, 100), "", restartBtn))
                Application.LoadLevel(Application.loadedLevelName);
            if (GUI.Button(new Rect(730, 390, 100, 100), "", resumeBtn))
            {
                Time.timeScale = 1;
                isPaused = false;
                adsCalling = false;
            }
        }
        else
        {
            GUI.DrawTexture(new Rect(0, 0, 1280, 100), kala);
            if (GUI.Button(new Rect(605, 15, 70, 70), "", pauseBtn))
            {
                Time.timeScale = 0;
                isPaused = true;
            }
            //Speed showing
            GUI.Label(new Rect(15, 0, 300, 50), "Current Speed: " + meriSpeed + " Km/h", speedStyle);
            GUI.Label(new Rect(15, 45, 300, 50), "Top Speed: " + topSpeed + " Km/h", speedStyle);
            //Distance showing
            GUI.Label(new Rect(965, 0, 300, 50), "Distance Covered: " + dis.ToString("F1") + " Km", disStyle);
            GUI.Label(new Rect(965, 45, 300, 50), "Best Distance: " + bdis.ToString("F1") + " Km", disStyle);

            // Holding the left half engages the handbrake; the right half releases it and drives
            // forward. Because of the else-if, only one registers per pass.
            if (GUI.RepeatButton(new Rect(0, 100, 640, 700), "", mtStyle))
            {
                Move2D.CarHandbrake = true;
            }
            else if (GUI.RepeatButton(new Rect(640, 100, 640, 700), "", mtStyle))
            {
                Move2D.CarHandbrake = false;
                Move2D.axisH = 1;
                Move2D.CarMoveRight = true;
            }
            else
            {
                // With neither half held the car coasts, and the handbrake engages once the shown
                // speed falls below 3.
                if (meriSpeed < 3)
                    Move2D.CarHandbrake = true;
                Move2D.axisH = 0;
                Move2D.CarMoveRight = false;
            }
        }
    }
}
