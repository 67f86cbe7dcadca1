/*
 * Loops a cutoff sweep on this object's material. Every sec seconds it switches between lowering
 * _Cutoff from 1 to about 0.123 and raising it back, and each sweep lasts about timeToComplete
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class TribalAnimation : MonoBehaviour
{

    public int timeToComplete = 3;
    public int sec = 5;
    void Start()
    {
        StartCoroutine(StartLoop());
    }

    IEnumerator StartLoop()
    {
        while (true)
        {
            StartCoroutine(RadialProgress(timeToComplete));
            // With sec 5 and timeToComplete 3, each sweep ends before the next begins; if
            // timeToComplete were longer than sec, both sweeps would write _Cutoff at the same
            // time.
            yield return new WaitForSeconds(sec);
            StartCoroutine(RadialProgressReturn(timeToComplete));
            yield return new WaitForSeconds(sec);
        }
    }
    IEnumerator RadialProgress(float time)
    {
        // rate is the share of the full range covered per second; with time 3, i drops by about
        // 0.33 per second and reaches 0.123 after about 2.6 seconds.
        float rate = 1 / time;
        float i = 1;

        // The check comes before the subtraction, so the final value can fall slightly below
        // 0.123.
        while (i > 0.123f)
        {
            i -= Time.deltaTime * rate;
            // Using material gives this renderer its own material instance, so other objects that
            // share the material are unaffected.
            gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", i);
            yield return 0;
        }
    }
    IEnumerator RadialProgressReturn(float time)
    {
        float rate = 1 / time;
        float i = 0.123f;

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", i);
            yield return 0;
        }
    }
}
