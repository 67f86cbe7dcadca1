/*
 * Plays the explode1 sound through the shared GameData once, at start.
 */
using UnityEngine;

public class CallSound : MonoBehaviour {
	
	void Start () {
		GameData.instance.PlaySound("explode1");
	}
}
