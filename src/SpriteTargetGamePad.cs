/*
 * Draws an OnGUI aim marker on the target when it is visible in front of the camera, and otherwise
 * an arrow rotated toward it, with all sizes based on the full screen. The target can be set only
 * through the SetTarget message. Start prepares the rectangles only for gameType 0 or 2. Drawing
 * also needs GameDataStatic.activateTarget, GameDataStatic.instructionScreen and a time scale of
 * 1.
 */
using UnityEngine;

public class SpriteTargetGamePad : MonoBehaviour
{

    private Transform target;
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
            // Bounds cover the whole screen rather than the camera's pixel rect; the two differ
            // when the camera fills only part of the screen.
            cameraRect = new Rect(0, 0, Screen.width, Screen.height);
            // Float division keeps fractions; 1920x1080 gives x 480, y 43.2 and a square 960
            // pixels wide.
            rect = new Rect(Screen.width / 4f, Screen.height / 25f, Screen.width / 2f, Screen.width / 2f);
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
        // RollScreen sets this flag true only after its panel has finished hiding, so the
        // indicator waits for that.
        if (!GameDataStatic.instructionScreen) return;
        if (target && Time.timeScale == 1)
        {

            // Zero or positive means the target is not behind the camera.
            if (Vector3.Dot(transform.forward, target.position - transform.position) >= 0)
            {
                Vector3 targetPosition = thisCamera.WorldToScreenPoint(target.position);
                if (cameraRect.Contains(targetPosition))
                {
                    canSee = 2;
                    // GUI coordinates start at the top, so the screen y is inverted; the marker is
                    // 60 pixels, centred on the point.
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
            // This covers canSee 0 (in front but off screen) and 1 (behind); a visible target gets
            // only the marker.
            if (canSee < 2)
            {
                Vector3 targetPosInViewPort = thisCamera.WorldToViewportPoint(target.position);
                Vector2 dir = new Vector2(targetPosInViewPort.x, targetPosInViewPort.y) - new Vector2(.5f, .5f);
                float dif = 0;
                if (canSee == 0) dif = Mathf.Atan2(dir.x, dir.y);
                // Behind the camera the viewport position is mirrored, so both components are
                // negated.
                if (canSee == 1) dif = Mathf.Atan2(-dir.x, -dir.y);

                angle1 = dif * Mathf.Rad2Deg;
                // Atan2 returns -180 to 180 degrees, so -90 becomes 270, which still means
                // pointing left.
                if (angle1 < 0) angle1 += 360;

                // Restoring the matrix afterward keeps later GUI drawing unrotated.
                GUIMatrixBackup = GUI.matrix;
                GUIUtility.RotateAroundPivot(angle1, pivot);
                GUI.DrawTexture(rect, arrowTexture);
                GUI.matrix = GUIMatrixBackup;
            }
        }
    }
}
