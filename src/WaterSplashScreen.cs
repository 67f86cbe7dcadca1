/*
 * When enabled, hides the display renderer; after the next camera render and end of frame, it
 * shows it, ramps its _Effect value over several frames, then destroys its own object.
 */
using System.Collections;
using UnityEngine;

public class WaterSplashScreen : MonoBehaviour
{
    public bool grab;
    public Renderer display;

    void OnEnable()
    {
        display.enabled = false;
        grab = true;
    }

    IEnumerator OnPostRender()
    {
        if(grab)
        {
            yield return new WaitForEndOfFrame();
            // Cleared before the loop so later renders don't restart the sequence.
            grab = false;
            display.enabled = true;
            float w = 0;
            // _Effect steps by 0.01 from 0 while below 0.09, about nine frames.
            while (w < 0.09f)
            {
                display.material.SetFloat("_Effect", w);
                yield return new WaitForEndOfFrame();
                w = w + 0.01f;
            }
            Destroy(gameObject);
        }
    }
}
