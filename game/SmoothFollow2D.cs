/*
 * Mutes all audio unless the saved "awaz" value is 0, and each frame keeps this object distance
 * behind target.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour 
{
	public Transform target;
	public float distance = 0;

	void Start(){
		if (PlayerPrefs.GetInt ("awaz", 0) == 0)
			AudioListener.volume = 1;
		else 
			AudioListener.volume = 0;
	}

	void LateUpdate () 
	{
		transform.position = target.position - transform.forward*distance;
	}

}
