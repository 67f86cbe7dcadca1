/*
 * Saves a numbered screenshot each time the B key is pressed. divided is passed as the size
 * multiplier, and nn increases so file names don't repeat within a run.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    public string namet;
    public int nn = 0;
    public int divided = 1;
    private void Update()
    {
        if (Input.GetKeyDown("b"))
        {


            print("ScreenshotTaken");

            Application.CaptureScreenshot("Screenshot" + namet + "-" + nn + ".png", divided);
            nn++;
        }
    }
}
