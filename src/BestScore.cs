/*
 * Shows the current user's score as best-score text, read once at start from the GameController
 * object's GameData.
 */
using UnityEngine;

public class BestScore : MonoBehaviour {
	
	GameData getGameData;
	TextMesh gText;
	
	void Start(){
		
		getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
		
		gText = GetComponent<TextMesh>();
		gText.text = "Best Score: " + getGameData.currentUser.score;
		
	}
}
