using UnityEngine;

/// <summary>
/// 2D twin of CheckForGameOver, counting time spent in 2D collision contact.
/// </summary>
public class CheckForGameOver2D : MonoBehaviour {

	public float CollisionDuration = 0;		//Accumulator for time since accident
	public float TimeToGameOver = 5.0f;	//Timeout threshold for the player's poor driving
	public bool IsGameOver = false; 		//Flag for controlling the impending game over sequence

	void  OnCollisionStay2D ( Collision2D collision  ){
		//On the collision of car with the embankment add up the time until it reaches the threshhold of the game over
		CollisionDuration += Time.deltaTime;
		
		if (CollisionDuration >= TimeToGameOver) {
            // Reload the current level
            Application.LoadLevel(Application.loadedLevel);

            // Game over flag to prevent further score accountancy and other undesired behaviour
            IsGameOver = true;
            Debug.Log("GameOver!");
        }
    }
}
