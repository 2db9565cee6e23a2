using UnityEngine;
using System.Collections.Generic;           // Enables the use of Lists.
using System.Linq;
using System;

//JavaScript can't access Generic (C#) collections
using Boo.Lang;

[System.Serializable]
public class onGround : MonoBehaviour {
	
	
	// Use this for initialization
	  public void Start () {
	
	}
	
	// Update is called once per frame
	 public void Update () {
	
	}
	 /// <summary>
	 /// Only objects whose names contain "Bottom" count as ground; all other contacts leave the
	 /// shared flag alone.
	 /// </summary>
	 public void  OnCollisionEnter2D ( Collision2D other   ){
		if(other.gameObject.name.Contains("Bottom")){
			bgManager.og = true;
			}
	
}
 /// <summary>
 /// Leaving a "Bottom" object clears the flag, which lets tilt steering act.
 /// </summary>
 public void  OnCollisionExit2D ( Collision2D other   ){
		if(other.gameObject.name.Contains("Bottom")){
			bgManager.og = false;
			}
}
}
