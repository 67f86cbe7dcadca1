/*
 * Credits screen input: with forceJoystick set, joystick button 2 or the z key loads backLevel,
 * unless backLevel is empty.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour {
	
	bool pressedConfirm;
	bool pressedReturn;
	
	
	GameData getGameData;
	
	public string backLevel = "Menu";
	
	void Start(){
		getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
	}
	
	void Update () {
		
		
		// Without forceJoystick no input is read, so both flags stay false.
		if(getGameData.forceJoystick){
			
			
			// A held button counts on every frame, while a key counts only on the frame it goes
			// down.
			pressedConfirm = Input.GetButton("Button3Joy1") || Input.GetKeyDown("x");
			pressedReturn = Input.GetButton("Button2Joy1") || Input.GetKeyDown("z");
		}
		
		
		if(pressedConfirm){
			
		}
		
		if(pressedReturn && backLevel != string.Empty){
			Application.LoadLevel(backLevel);
		}
	}
	
	float floatBoolPlus(bool positive, bool negative){
		float aVal = 0;
		if(positive){
			aVal = 1;
		}
		else if(negative){
			aVal = -1;
		}
		else{
		
			aVal = 0;
		
		}
		
		return aVal;
	}
}
