using UnityEngine;
using System.Collections.Generic;           // Enables the use of Lists.

//JavaScript can't access Generic (C#) collections
using Boo.Lang;

[System.Serializable]
public class weightShift : MonoBehaviour {
	Rigidbody2D rb;
	float tilt;
	public void Start () {
	rb = GetComponent<Rigidbody2D>();
	}
	
	public void Update () {
		
		
		
			// Tilt steering works only while the tractor is off the ground.
			if(bgManager.og == false){
			

			tilt = Input.acceleration.x;
			// Left and Right movement
			if(-0.1f<tilt && tilt<0.1f){ return;}
	
			
		// Torque is -100 times the tilt, so a tilt of 0.5 gives -50.
		rb.AddTorque(tilt*-100);
				
	
				}
		
	
	
	
}
}
