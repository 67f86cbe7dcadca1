/*
 * Menu handler that stores the chosen control setup in GameData and then loads the MenuLevels
 * scene. Start changes the music to the menu track only when the current clip is not already named
 * menu.
 */
using UnityEngine;

public class SinglePlayerControlOPT : MonoBehaviour
{
    private GameData getGameData;

    // Use this for initialization
    void Start()
    {

        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
        if (getGameData.GetComponent<AudioSource>().clip.name != "menu")
            getGameData.ChangeMusic("menu");
    }

    private void SetOptions(int action)
    {

        // Action 0 sets gamepad, players 0, tip screen 1 and mode 2; action 1 sets the other
        // combination. Any other value leaves these fields alone but still records the menu and
        // loads the scene.
        if (action == 0)
        {
            getGameData.isGamePad = true;
            getGameData.players = 0;
            getGameData.screenTipLoad = 1;
            getGameData.gameMode = 2;
        }
        if (action == 1)
        {
            getGameData.isGamePad = false;
            getGameData.players = 1;
            getGameData.screenTipLoad = 2;
            getGameData.gameMode = 1;
        }
        getGameData.lastMenu = Application.loadedLevelName;
        Application.LoadLevel("MenuLevels");
    }
}
