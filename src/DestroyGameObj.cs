/*
 * Destroys GOtoDestroy when something calls CallDestroy; nothing runs on its own.
 */
using UnityEngine;

public class DestroyGameObj : MonoBehaviour {
	
	public GameObject GOtoDestroy;
	
	void CallDestroy () {
		Destroy(GOtoDestroy);
	}
}
