/*
 * Clicking spends one savemode charge from GameData, re-labels both texts with the new count and
 * signals the Respawn-tagged object to escape.
 */
using UnityEngine;

public class ButtonEscape : MonoBehaviour {
	
	[SerializeField] TextMesh[] xText;
	
	void Start () {
		
		xText[0].text = xText[1].text = "x" + GameData.instance.savemode.ToString();
	}
	
	void OnMouseDown(){
		
		if(GameData.instance.savemode > 0){
			
			GameData.instance.savemode--;
			Start();
			
			GameObject.FindGameObjectWithTag("Respawn").SendMessage("EscapeFromDie",SendMessageOptions.DontRequireReceiver);
		}
		
	}	
}
