/*
 * Half a second after start, finds the CameraRing-tagged SmoothFollow2 and hands it this object's
 * height and distance values.
 */
using UnityEngine;
using System.Collections;

public class ChangeFirstDistance : MonoBehaviour {
	
	public SmoothFollow2 cameraRing;

	public float distance;
	public float height;
	
	IEnumerator Start () {
	yield return new WaitForSeconds(0.5f);
	cameraRing = GameObject.FindGameObjectWithTag("CameraRing").GetComponent<SmoothFollow2>();
	cameraRing.NewHeight = height;
	cameraRing.NewDistance = distance;
	}
}
