/*
 * Shows the round winner at scene start, using both players' points from GameData. For player 1 or
 * 2 the sprite is visible only when that player has strictly more points; for player 0 the result
 * is written into a TextMesh instead.
 */
using UnityEngine;

public class ShowWinner : MonoBehaviour
{
    public int player;
    private void Start()
    {

        GameData getGameDataStart = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();

        if (player == 1)
        {
            SpriteRenderer thisSprite = GetComponent<SpriteRenderer>();
            if (getGameDataStart.Player1ppt > getGameDataStart.Player2ppt) thisSprite.enabled = true;
            else thisSprite.enabled = false;
        }

        if (player == 2)
        {
            SpriteRenderer thisSprite = GetComponent<SpriteRenderer>();
            if (getGameDataStart.Player2ppt > getGameDataStart.Player1ppt) thisSprite.enabled = true;
            else thisSprite.enabled = false;
        }

        if (player == 0)
        {
            TextMesh textMesh = GetComponent<TextMesh>();
            // On a tie neither line runs and the text keeps its existing value; both player
            // sprites also stay hidden.
            if (getGameDataStart.Player1ppt > getGameDataStart.Player2ppt) textMesh.text = "Player 1 wins!";
            if (getGameDataStart.Player1ppt < getGameDataStart.Player2ppt) textMesh.text = "Player 2 wins!";
        }

    }
}
