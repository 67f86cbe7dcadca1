/*
 * At start, spawns 20 copies of Card as children, 2 units apart in local z from 0 to 38, keeping
 * Card's rotation.
 */
using UnityEngine;

public class CreateLevelCards : MonoBehaviour {
	
	public GameObject Card;
			
	
	void Start () {
	
		for (int i = 0; i < 20; i++)
		{
			
			GameObject go = Instantiate(Card);
			
			go.transform.parent = this.transform;
			go.transform.localPosition = new Vector3(0,0,i*2);
			go.transform.localRotation = Card.transform.localRotation;
			go.name = "LevelCards";

		}
	}
}
