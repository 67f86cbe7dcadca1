/*
 * Keeps both labels showing x followed by GameData's savemode count, rechecked at the end of every
 * frame while the object lives.
 */
using UnityEngine;
using System.Collections;

public class EscapeButtonPub : MonoBehaviour {
	
	[SerializeField] TextMesh[] xText;
	
	
	void Start () {
		StartCoroutine(checkEscape());
	}
	
	IEnumerator checkEscape(){		
		while(true){
		
			if(xText[0].text != GameData.instance.savemode.ToString()){
				xText[0].text = xText[1].text = "x" + GameData.instance.savemode.ToString();
			}
			
			yield return new WaitForEndOfFrame();	
		}
	}
}
