/*
 * Follow camera run in LateUpdate, so it places itself after the target has moved for the frame.
 * Distance and height ease toward NewDistance and NewHeight, the camera's yaw and height are
 * damped toward the target's, and the camera is placed behind the target along that yaw. After a
 * crash, reported by ControlApp.instance.playerCrashed, an upward raycast keeps the camera above
 * terrain. With justLook set, the camera stays where it is and only turns toward the target.
 */
using UnityEngine;

public class SmoothFollow2 : MonoBehaviour
{

    public Transform target;
    public float NewDistance;
    public float NewHeight;
    public bool justLook;

    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    private bool IsApproximately(float a, float b, float tolerance)
    {

        return Mathf.Abs(a - b) < tolerance;
    }

    private void LateUpdate()
    {
        if (!target) return;
        if (!justLook)
        {
            // Lerp by Time.deltaTime closes a fraction of the gap each frame; at 60 fps that is
            // about 1/60 of the remaining difference.
            distance = Mathf.Lerp(distance, NewDistance, Time.deltaTime);
            height = Mathf.Lerp(height, NewHeight, Time.deltaTime);
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;
            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
            Vector3 pos = target.position;
            // The offset uses only the damped yaw, so the target's pitch and roll don't move the
            // camera.
            pos -= currentRotation * Vector3.forward * distance;
            if (ControlApp.instance.playerCrashed)
            {
                RaycastHit hit;
                // An upward hit within 100 units means something lies above the planned camera
                // point.
                if (Physics.Raycast(pos, Vector3.up, out hit, 100))
                {
                    // Only a terrain hit lifts the camera to 2 units above the hit point; any
                    // other hit falls back to the damped height.
                    if (hit.point.y > pos.y && hit.transform.tag == "terrain")
                    {
                        pos = new Vector3(pos.x, hit.point.y + 2, pos.z);
                        transform.position = pos;
                    }
                    else
                    {
                        transform.position = pos;
                        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
                    }

                }
                else
                {
                    transform.position = pos;
                    transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
                }
            }
            else
            {
                transform.position = pos;
                transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
            }

        }

        // LookAt runs in every case, including justLook, so the camera always faces the target.
        transform.LookAt(target);
    }
}
