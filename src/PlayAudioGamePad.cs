using UnityEngine;

/// <summary>
/// This component has no behaviour of its own.
/// </summary>
public class PlayAudioGamePad : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

}
