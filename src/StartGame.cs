/*
 * Loads the scene named in scene when BeginGame runs; the method is private, so it is reached by
 * name, for example through SendMessage.
 */
using UnityEngine;


public class StartGame : MonoBehaviour
{
    public string scene = string.Empty;


    void BeginGame()
    {
        Application.LoadLevel(scene);
    }
}
