/*
 * Sends gover to guiman when this trigger meets an object whose name contains "Bottom".
 */
using UnityEngine;

public class asliGameOver : MonoBehaviour {

	public GameObject guiman;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.name.Contains ("Bottom"))
			guiman.SendMessage ("gover");
	}
}
