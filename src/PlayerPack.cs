/*
 * Gives each player's HUD camera its own layer, and pauses the game on the v key unless updates
 * are stopped.
 */
using UnityEngine;
using System.Collections;

public class PlayerPack : MonoBehaviour
{
    private ControlApp control;
    public Camera camHud, camPlayer;
    public int playerNumber = 0;
    private GameData getGameData;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        control = ControlApp.instance;
        camHud.gameObject.layer = playerNumber + 9;
        // Addition binds tighter than the shift, so player 0 gets mask 1 << 9, which matches the
        // layer set just above.
        camHud.cullingMask = 1 << playerNumber + 9;
        yield return new WaitForEndOfFrame();
    }

    void SendPause()
    {
        control.PauseGame(0);
    }

    void Awake()
    {
        getGameData = GameData.instance;
    }

    void Update()
    {
        if (getGameData.stopUpdates)
            return;

        if (Input.GetKeyDown("v"))
            control.PauseGame(0);
    }
}
