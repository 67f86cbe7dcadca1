/*
 * Holds two static flags that any code can read or set without an instance.
 */
using UnityEngine;


public class GameDataStatic : MonoBehaviour {
    public static bool activateTarget = false;
    public static bool instructionScreen;
}
