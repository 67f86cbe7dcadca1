/*
 * Pauses the game on the v key, but only when joystick mode is forced and updates are not stopped.
 */
using UnityEngine;

public class PlayerPackGlider : MonoBehaviour
{
    ControlApp control;
    private GameData getGameData;
    // Use this for initialization
    void Start()
    {
        control = GameObject.FindGameObjectWithTag("controlApp").GetComponent<ControlApp>();
    }

    void Awake()
    {
        // Looked up by tag in Awake, so it is set before the first Update reads it.
        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
    }

    void Update()
    {
        if (getGameData.stopUpdates)
            return;

        if (Input.GetKeyDown("v") && getGameData.forceJoystick)
            control.PauseGame(0);
    }
}
