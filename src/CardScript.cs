/*
 * Fades the card's sprite in or out, and toggles statusSprite, by whether its z sits near the
 * parent's z read at start.
 */
using UnityEngine;

public class CardScript : MonoBehaviour {
	
	SpriteRenderer thisSprite;
	float GetValue;
	public GameObject statusSprite;
	float aColor;
	
	
	void Start () {
	thisSprite = gameObject.GetComponent<SpriteRenderer>();
	GetValue = transform.parent.position.z;
	}
	
	void LateUpdate () {
		// A parent z of 10 gives a visible window of 9 to 18.
		if(transform.position.z < GetValue-1 || transform.position.z > GetValue + 8){
		aColor = 0;
			statusSprite.SetActive(false);
		}
		else{
		aColor = 1;
			statusSprite.SetActive(true);
		}
		thisSprite.color = new Color(1,1,1,Mathf.Lerp(thisSprite.color.a,aColor,Time.deltaTime*15));
	}
}
