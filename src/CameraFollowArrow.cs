/*
 * Each late update eases this object a frame-rate-scaled step toward ObjToFollow, when one is set.
 */
using UnityEngine;

public class CameraFollowArrow : MonoBehaviour {
	
	public Transform ObjToFollow;

	void LateUpdate () {
	    if (ObjToFollow)
	    {
	        transform.position = Vector3.Lerp(transform.position,ObjToFollow.position, Time.deltaTime * 4f);
	    }
	}
}
