/*
 * A click sends the func message up this object's parent chain.
 */
using UnityEngine;

public class ClickIt : MonoBehaviour {
	
	[SerializeField] string func;
	
	void OnMouseDown(){
		SendMessageUpwards(func);		
	}
}
