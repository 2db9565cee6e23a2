using UnityEngine;

/// <summary>
/// Same pitch ramp as CarSoundController, driven by the Move2D flags instead of Move.
/// </summary>
public class CarSoundController2D : MonoBehaviour {

	public int StartingPitch = 1;		//Original pitch of the loop.
	public float MaxPitch = 1.8f;			//Maximum pitch after increasing. Don't set pitch to 0!
	public float TimeToIncrease = 1.0f;        //Time for the sound to reach maximum pitch.
	public float TimeToDecrease = 0.7f;        //Time for the sound to decrease to original pitch.
	
	void  Start (){
		//At the start set the pitch of the loop to original value and volume to maximum
		GetComponent<AudioSource>().pitch = StartingPitch;
		GetComponent<AudioSource>().volume = 1;
	}
	
	void  FixedUpdate (){
		//Additionally test if the car turns the steering wheel
		if (Move2D.CarMoveLeft) {
            // Increase the pitch
            if (GetComponent<AudioSource>().pitch < MaxPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch + Time.deltaTime / TimeToIncrease;
        }
        else if (Move2D.CarMoveRight) {
            // Increase the pitch
            if (GetComponent<AudioSource>().pitch < MaxPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch + Time.deltaTime / TimeToIncrease;
        } else {
            // Decrease the pitch
            if (GetComponent<AudioSource>().pitch > StartingPitch)
                GetComponent<AudioSource>().pitch = GetComponent<AudioSource>().pitch - Time.deltaTime / TimeToDecrease;
        }
    }
}
