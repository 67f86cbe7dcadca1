/*
 * Pins this object to one of eight edge or corner points of a camera's pixel rectangle whenever
 * the component is enabled, including in the editor. OnEnable computes every anchor in screen
 * pixels, converts the one picked by side to world space, keeps the object's own z and adds the
 * difference offset. Nothing happens without a camera assigned. The position is not followed
 * afterwards, so a resized viewport needs the component re-enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PivotScreen : MonoBehaviour {

    public enum screenSide
    {
        topLeft,
        topRight,
        bottomLeft,
        bottomRight,
        CenterLeft,
        CenterRight,
        bottomCenter,
        topCenter
    }

    public Camera mainCam;
    public screenSide side;

    public Vector3 difference = Vector3.zero;

    private Vector3 screenPos;

    private Vector3 bufferPos;
    private screenSide bufferSide;

    void OnEnable() {
       
        if (mainCam == null)
            return;

        screenPos = Vector3.zero;

        // Anchors use pixelRect rather than the full screen, so a camera drawing into a
        // sub-rectangle pins to its own edges; e.g. pixelRect (0,0,1920,1080) gives topRight
        // (1920,1080,0).
        Vector3 topLeft = new Vector3(mainCam.pixelRect.xMin, mainCam.pixelRect.yMax, 0);
        Vector3 topRight = new Vector3(mainCam.pixelRect.xMax, mainCam.pixelRect.yMax, 0);
        Vector3 bottomLeft = new Vector3(mainCam.pixelRect.xMin, mainCam.pixelRect.yMin, 0);
        Vector3 bottomRight = new Vector3(mainCam.pixelRect.xMax, mainCam.pixelRect.yMin, 0);
        Vector3 centerLeft = new Vector3(mainCam.pixelRect.xMin, mainCam.pixelRect.center.y, 0);
        Vector3 centerRight = new Vector3(mainCam.pixelRect.xMax, mainCam.pixelRect.center.y, 0);
        Vector3 bottomCenter = new Vector3(mainCam.pixelRect.center.x, mainCam.pixelRect.yMin, 0);
        Vector3 topCenter = new Vector3(mainCam.pixelRect.center.x, mainCam.pixelRect.yMax, 0);

        if (side == screenSide.topLeft)
        {
            screenPos = mainCam.ScreenToWorldPoint(topLeft);
        }
        else if (side == screenSide.topRight)
        {
            screenPos = mainCam.ScreenToWorldPoint(topRight);
        }
        else if (side == screenSide.bottomLeft)
        {
            screenPos = mainCam.ScreenToWorldPoint(bottomLeft);
        }
        else if (side == screenSide.bottomRight)
        {
            screenPos = mainCam.ScreenToWorldPoint(bottomRight);
        }
        else if (side == screenSide.CenterLeft)
        {
            screenPos = mainCam.ScreenToWorldPoint(centerLeft);
        }
        else if (side == screenSide.CenterRight)
        {
            screenPos = mainCam.ScreenToWorldPoint(centerRight);
        }
        else if (side == screenSide.bottomCenter)
        {
            screenPos = mainCam.ScreenToWorldPoint(bottomCenter);
        }
        else if (side == screenSide.topCenter)
        {
            screenPos = mainCam.ScreenToWorldPoint(topCenter);
        }

        // Screen depth 0 puts the converted point on the camera's own plane, so only its x and y
        // are used here.
        transform.position = new Vector3(screenPos.x, screenPos.y, transform.position.z) + difference;
        
    }
}
