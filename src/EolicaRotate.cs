/*
 * Waits a random 0 to 2 whole seconds, then spins this object 3 degrees per physics step about z.
 */
using UnityEngine;
using System.Collections;

public class EolicaRotate : MonoBehaviour {
	
	bool start;
	
	IEnumerator Start () {
		
		start = false;
		yield return new WaitForSeconds(Random.Range(0,3));
		start = true;
	}
		
		void FixedUpdate(){
			if(!start) return;
			transform.Rotate(0,0,-3);
		}
}
