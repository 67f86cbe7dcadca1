using UnityEngine;

public class CameraShake : MonoBehaviour {

	public float shakeAmount;
	public float Shake;
	public Camera thisCam;
	
	void FixedUpdate () {
		// Each physics step adds a random 0 to shakeAmount degrees to a base field of view of 70,
		// for Shake seconds.
		if(Shake > 0){
			thisCam.fieldOfView = 70 + Random.Range(0,shakeAmount);
			Shake -= Time.deltaTime;
		}else{
			Shake = 0;
			thisCam.fieldOfView = 70;
		}
	}
}
