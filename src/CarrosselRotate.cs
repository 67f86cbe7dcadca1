/*
 * Runs a rotating ring menu: on wake it switches to menu music if needed and places the max items
 * evenly on a circle; each frame, unless loading, joystick or x/z input opens the selected entry's
 * scene and the stick's x axis turns the ring one slot. Selection is 1-based, wraps at both ends,
 * and canSelect blocks new turns until the iTween rotation reports RotationCompleted.
 */
using UnityEngine;

public class CarrosselRotate : MonoBehaviour {

	public Transform[] max;
	Vector2 touchPosition = new Vector2(-1,-1);
	
	Vector2 lStickVector;
	bool canSelect =  true;
	private int selection = 1;
	
	
	bool pressedConfirm;
	bool pressedReturn;
	
	GameData getGameData;
	
	
	void Awake(){
	
		getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
		
		if(getGameData.GetComponent<AudioSource>().clip.name != "menu")
		getGameData.ChangeMusic("menu");

		drawCirclePoints();
	}
	
	void Update () {
		
		if(getGameData.LoadingOn) return;
		
		// Without forceJoystick the stick stays zero and the confirm flag keeps its last value.
		lStickVector = Vector2.zero;
		
		if(getGameData.forceJoystick){
			lStickVector = new Vector2(Input.GetAxis("HorizontalJoy1"),Input.GetAxis("VerticalJoy1"));
			
			
			pressedConfirm = Input.GetButton("Button3Joy1") || Input.GetKeyDown("x");
			pressedReturn = Input.GetButton("Button2Joy1") || Input.GetKeyDown("z");
		}
		
		
		if(pressedConfirm){
			  getGameData.PlaySoundNoDestroy("select");
			switch(selection){
				case 1:
					Application.LoadLevel("ControlsSingle");
					break;
				case 2:
				
					Application.LoadLevel("ControlsMultiplayer");
					break;
				case 3:
				// Entry 3 opens only when the user's AdMode is 1.
				if(getGameData.currentUser.AdMode == 1)
					Application.LoadLevel("ControlsAdrenaline");
					break;
				case 4:
					Application.LoadLevel("Ranking");
					break;
				case 5:
					Application.LoadLevel("MenuCredits");
					break;
				
			}
		}
		
		// Integer division: five items give 72-degree steps.
		var myDegree = 360/max.Length;
		
		
		// A 0.2 dead zone; a held stick keeps asking to turn, and canSelect spaces the turns out.
		if(Mathf.Abs(lStickVector.x) > 0.2f){
			if(lStickVector.x > 0){
			rotateCarrosel(myDegree);
			}
			else{
			rotateCarrosel(-myDegree);
			}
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
	
	
	void rotateCarrosel(float value){
	
		if(!canSelect) return;
		
		
		if(value > 0){
			if(selection < max.Length){
				selection++;
			}
			else{
				selection = 1;
			}
		}
		else{
			if(selection > 1){
				selection --;	
			}
			else{
				selection = max.Length;
			}
		
		
		}
		
		
		GetComponent<AudioSource>().Play();
		canSelect = false;
		
		
		
		iTween.RotateAdd(gameObject, iTween.Hash("y", value, "speed",80, "oncomplete","RotationCompleted", "oncompletetarget", gameObject));

	}
	
	
	void RotationCompleted(){
	
		canSelect = true;
	
	}
	
	void drawCirclePoints(){
        Vector3 center = transform.position;
        // The radius scales with the count: five items sit 4 units out, 72 degrees apart in the XZ
        // plane, with item 0 on the +x side.
        float radius = 0.8f * max.Length;
        int limit = max.Length;
        float aux = (Mathf.PI * 2) / limit;
        for (int i = 0; i < limit; i++)
        {
            float dAngle = aux * i;
            float x = center.x + radius * Mathf.Cos(dAngle);
            float z = center.z + radius * Mathf.Sin(dAngle);
            max[i].position = new Vector3(x, transform.position.y, z);
        }

        float roto = Vector3.Angle(transform.position, max[0].position);
        transform.eulerAngles = new Vector3(0, roto, 0);
    }
}
