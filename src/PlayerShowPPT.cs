/*
 * Writes player 1's or player 2's stored score into this text, picked by the object being named p1
 * or p2; any other name leaves the text unchanged.
 */
using UnityEngine;

public class PlayerShowPPT : MonoBehaviour
{
    void Start()
    {
        TextMesh mesh = gameObject.GetComponent<TextMesh>();
        GameData game = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
        if (transform.name == "p1")
            mesh.text = "Player 1    -    " + game.Player1ppt.ToString();
        if (transform.name == "p2")
            mesh.text = "Player 2    -    " + game.Player2ppt.ToString();
    }
}
