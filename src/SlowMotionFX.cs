/*
 * Keeps a counter capped at SLmax and shows it as "X" plus the count on two text meshes. Every
 * change plays the animation, and additions also play the sound.
 */
using UnityEngine;

public class SlowMotionFX : MonoBehaviour
{


    public TextMesh p1;
    public TextMesh p2;
    private int SMCount = 0;
    private int SLmax = 1;


    public void AddSM(int pt)
    {
        // Adding does nothing at the cap and clamps any overshoot; with SLmax 1, AddSM(3) from 0
        // shows X1.
        if (SMCount == SLmax) return;

        SMCount += pt;
        if (SMCount > SLmax) SMCount = SLmax;
        p1.text = "X" + SMCount;
        p2.text = "X" + SMCount;

        // Pitch is 1 plus 0.1 per count, so count 1 gives 1.1; it is written only while the
        // current pitch is below 3.
        if (GetComponent<AudioSource>().pitch < 3) GetComponent<AudioSource>().pitch = (1 + SMCount / 10f);
        GetComponent<AudioSource>().Play();


        GetComponent<Animation>().Play();
    }

    public void RemoveSM()
    {
        // Removal stops at zero, so the count never goes negative.
        if (SMCount == 0) return;
        SMCount--;
        p1.text = "X" + SMCount;
        p2.text = "X" + SMCount;
        GetComponent<Animation>().Play();
    }




}
