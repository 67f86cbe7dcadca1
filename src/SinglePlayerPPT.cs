/*
 * Fills the single-player result texts at scene start. The heading shows the level number, or
 * Adrenaline when gameType is 2 or more, and texts[2] shows player 1's total score, so the array
 * needs at least three entries.
 */
using UnityEngine;

public class SinglePlayerPPT : MonoBehaviour
{
    public TextMesh[] texts;
    // Use this for initialization
    void Start()
    {

        GameData getGameDataStart = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();

		ControlApp getControlAppStart = GameObject.FindGameObjectWithTag("controlApp").GetComponent<ControlApp>();
        if (getGameDataStart.gameType < 2)
        {
            // GameData counts levels from zero, so level 0 is shown as Level 1.
            texts[0].text = "Level " + (getGameDataStart.level+1);            
        }
        else 
        {
            texts[0].text = "Adrenaline";
        }


        texts[2].text = "Total Score\n" + getGameDataStart.Player1ppt;
    }


}
