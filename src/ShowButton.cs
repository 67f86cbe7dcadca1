/*
 * Sets the prompt sprite when the object is enabled: the gamepad or remote version, chosen by
 * GameData.isGamePad, in its positive or negative form. With transition set, a coroutine fades the
 * sprite in and out and swaps the gamepad and remote versions every two seconds until the object
 * is disabled.
 */
using System.Collections;
using UnityEngine;

public class ShowButton : MonoBehaviour
{

    public Sprite positivePad;
    public Sprite negativePad;
    public Sprite PositiveRemote;
    public Sprite NegativeRemote;
    GameData getGameData;
    public bool transition;
    SpriteRenderer thisSprite;
    public bool isPositive = true;

    void OnEnable()
    {
        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
        SpriteRenderer sp = gameObject.GetComponent<SpriteRenderer>();
        if (getGameData.isGamePad)
        {
            if (isPositive) sp.sprite = positivePad;
            else sp.sprite = negativePad;
        }
        else
        {
            if (isPositive) sp.sprite = PositiveRemote;
            else sp.sprite = NegativeRemote;
        }


        if (transition)
        {
            // Starting the coroutine by name lets OnDisable stop it by the same name.
            StartCoroutine("StartTransition", sp);
        }
    }

    IEnumerator StartTransition(SpriteRenderer sp)
    {
        // circle holds the current two-second window; at Time.time 5.3 it is 2, so the first swap
        // comes when time reaches 6.
        int circle = (int)(Time.time / 2);
        float alpha = 1;

        while (true)
        {
            // PingPong with length 1 gives a two-second cycle in which alpha goes from 0 to 1 and
            // back to 0.
            float lerp = Mathf.PingPong(Time.time, 1);
            alpha = Mathf.Lerp(0.0f, 1.0f, lerp);
            sp.color = new Color(1f, 1f, 1f, alpha);
            // The sprite swaps each time alpha passes 0, at every even second.
            if ((int)(Time.time / 2) > circle)
            {
                circle = (int)(Time.time / 2);

                // The positive and negative pairs are checked separately, so each sprite flips
                // only within its own pair.
                if (sp.sprite == positivePad) sp.sprite = PositiveRemote;
                else if (sp.sprite == PositiveRemote) sp.sprite = positivePad;

                if (sp.sprite == negativePad) sp.sprite = NegativeRemote;
                else if (sp.sprite == NegativeRemote) sp.sprite = negativePad;
            }
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// Re-enabling the object starts a fresh coroutine in OnEnable.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine("StartTransition");
    }
}
