/*
 * Drives the BarAnimation clip by hand. Start freezes it with speed 0 and plays it, and Update
 * sets its time from anim on every frame and logs the result.
 */
using UnityEngine;

public class TestBar : MonoBehaviour
{
    public Animation BarAnimation;
    public float anim;

    // Use this for initialization
    void Start()
    {
        BarAnimation["BarAnimation"].speed = 0;
        BarAnimation["BarAnimation"].time = 99;

        BarAnimation.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Values below 0.1 become 0.01 and values above 0.99 become 0.99, so 0.05 becomes 0.01
        // while 0.5 stays unchanged.
        if (anim < 0.1f)
            anim = 0.01f;

        if (anim > 0.99f)
            anim = 0.99f;

        BarAnimation["BarAnimation"].time = anim;
        print(BarAnimation["BarAnimation"].time);
    }
}
