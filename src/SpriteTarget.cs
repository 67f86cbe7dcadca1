/*
 * Draws an OnGUI aim marker on the current target when it is on screen in front of the camera, and
 * otherwise a rotated arrow pointing toward it. Start sets up the camera rectangle, the arrow
 * rectangle and the pivot only for gameType 0 or 2; in other modes canAim stays false and nothing
 * is drawn. The SetTarget message sets the target, and drawing also needs
 * GameDataStatic.activateTarget and a time scale of exactly 1.
 */
using UnityEngine;

public class SpriteTarget : MonoBehaviour
{

    public Transform target;
    private Camera thisCamera;
    public Texture2D aimTetxure;
    private Rect cameraRect;
    private bool canAim;
    public Texture2D arrowTexture;
    private float angle1;
    private Rect rect;
    private Vector2 pivot;
    private Matrix4x4 GUIMatrixBackup;
    int canSee = 0;
    GameData getGameData;


    void Awake()
    {
        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
    }

    private void Start()
    {
        canAim = false;
        canSee = 0;
        if (getGameData.gameType == 0 || getGameData.gameType == 2)
        {
            thisCamera = this.GetComponent<Camera>();
            cameraRect = new Rect(0, 0, thisCamera.pixelRect.width, thisCamera.pixelRect.height);
            // The arrow is a square half the camera width on each side, centred horizontally and
            // 1/25 of the height from the top; 1280x720 gives x 320, y 28.8 and size 640.
            rect = new Rect(cameraRect.width / 4, cameraRect.height / 25, cameraRect.width / 2, cameraRect.width / 2);
            pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
            canAim = true;
        }
    }

    private void SetTarget(GameObject action)
    {
        target = action.transform;
    }

    private void OnGUI()
    {
        if (!canAim) return;
        if (!GameDataStatic.activateTarget) return;
        if (target && Time.timeScale == 1)
        {

            // A non-negative dot product means the target is in front of the camera or level with
            // it.
            if (Vector3.Dot(transform.forward, target.position - transform.position) >= 0)
            {
                Vector3 targetPosition = thisCamera.WorldToScreenPoint(target.position);
                // Contains tests only x and y of the screen point against a rectangle at 0,0 with
                // the camera's pixel size.
                if (cameraRect.Contains(targetPosition))
                {
                    canSee = 2;
                    // Screen y grows upward but GUI y grows downward, so y is flipped; the 30
                    // offsets centre the 60-pixel marker.
                    GUI.DrawTexture(new Rect(targetPosition.x - 30, -targetPosition.y + Screen.height - 30, 60, 60), aimTetxure);
                }
                else
                {
                    canSee = 0;
                }
            }
            else
            {
                canSee = 1;
            }
            // canSee is 0 for in front but off screen, 1 for behind, and 2 for visible, where only
            // the marker is drawn.
            if (canSee < 2)
            {
                Vector3 targetPosInViewPort = thisCamera.WorldToViewportPoint(target.position);
                Vector2 dir = new Vector2(targetPosInViewPort.x, targetPosInViewPort.y) - new Vector2(.5f, .5f);
                float dif = 0;
                // Atan2(x, y) measures clockwise from straight up: a target to the right gives 90
                // degrees and one below gives 180.
                if (canSee == 0) dif = Mathf.Atan2(dir.x, dir.y);
                // A point behind the camera projects mirrored, so the direction is negated to keep
                // the arrow pointing toward the target.
                if (canSee == 1) dif = Mathf.Atan2(-dir.x, -dir.y);

                angle1 = dif * Mathf.Rad2Deg;
                if (angle1 < 0) angle1 += 360;

                // Saving and restoring the GUI matrix limits the rotation to the arrow.
                GUIMatrixBackup = GUI.matrix;
                GUIUtility.RotateAroundPivot(angle1, pivot);
                GUI.DrawTexture(rect, arrowTexture);
                GUI.matrix = GUIMatrixBackup;
            }
        }
    }
}
