/*
 * Watches joystick 1 for a button sequence and, on a match, sets the current user's record to a
 * fully unlocked state and saves it. Awake caches GameData, and Start runs as a coroutine that
 * reads input once per frame and stops after the unlock.
 */
using UnityEngine;
using System.Collections;

public class UnlockAll : MonoBehaviour
{
    GameData getGameData;


    void Awake()
    {
        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
    }

    IEnumerator Start()
    {
        string code = string.Empty;
        while (true)
        {
            // Button3 always restarts the sequence at "U", because Length is never negative;
            // Button4 appends L and Button1 appends C. Only one button is read per frame, in that
            // order of priority.
            if (Input.GetButtonDown("Button3Joy1") && code.Length >= 0)
            {
                code = "U";
            }
            else if (Input.GetButtonDown("Button4Joy1")) code += "L";
            else if (Input.GetButtonDown("Button1Joy1")) code += "C";

            // The matching order is Button3, Button4 twice, then Button1 twice; any other press
            // makes a string that only Button3 can reset.
            if (code == "ULLCC")
            {
                UnlockAllGame();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Writes indices 0 to 13 of levels and levelPoints, so both arrays need at least 14 entries;
    /// every level gets the value 2 and 500000 points.
    /// </summary>
    void UnlockAllGame()
    {
        GetComponent<AudioSource>().Play();
        getGameData.currentUser.name = "SuperUser";
        getGameData.currentUser.score = 1255000;
        getGameData.currentUser.levels[0] = 2;
        getGameData.currentUser.levels[1] = 2;
        getGameData.currentUser.levels[2] = 2;
        getGameData.currentUser.levels[3] = 2;
        getGameData.currentUser.levels[4] = 2;
        getGameData.currentUser.levels[5] = 2;
        getGameData.currentUser.levels[6] = 2;
        getGameData.currentUser.levels[7] = 2;
        getGameData.currentUser.levels[8] = 2;
        getGameData.currentUser.levels[9] = 2;
        getGameData.currentUser.levels[10] = 2;
        getGameData.currentUser.levels[11] = 2;
        getGameData.currentUser.levels[12] = 2;
        getGameData.currentUser.levels[13] = 2;
        getGameData.currentUser.levelPoints[0] = 500000;
        getGameData.currentUser.levelPoints[1] = 500000;
        getGameData.currentUser.levelPoints[2] = 500000;
        getGameData.currentUser.levelPoints[3] = 500000;
        getGameData.currentUser.levelPoints[4] = 500000;
        getGameData.currentUser.levelPoints[5] = 500000;
        getGameData.currentUser.levelPoints[6] = 500000;
        getGameData.currentUser.levelPoints[7] = 500000;
        getGameData.currentUser.levelPoints[8] = 500000;
        getGameData.currentUser.levelPoints[9] = 500000;
        getGameData.currentUser.levelPoints[10] = 500000;
        getGameData.currentUser.levelPoints[11] = 500000;
        getGameData.currentUser.levelPoints[12] = 500000;
        getGameData.currentUser.levelPoints[13] = 500000;
        getGameData.currentUser.AdMode = 1;
        // Saving happens only after every field has been set.
        getGameData.SaveUserData();

    }
}
