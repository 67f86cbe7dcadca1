/*
 * Chains camera targets. A start object waits two seconds in total, then sends SetTarget to the
 * CameraRing object and enables the target indicator. Entering this trigger hides the indicator
 * and asks nextTarget to run SetTargetCam, which points the camera at that object one second
 * later.
 */
using System.Collections;
using UnityEngine;

public class SetMeAsTarget : MonoBehaviour
{
    public GameObject nextTarget;
    public bool StartObject;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        if (StartObject)
        {
            StartCoroutine(SetTargetCam());
        }
    }

    IEnumerator SetTargetCam()
    {
        yield return new WaitForSeconds(1f);
        GameObject CameraTarget = GameObject.FindWithTag("CameraRing");
        if (CameraTarget)
        {
            CameraTarget.SendMessage("SetTarget", this.gameObject);
            GameDataStatic.activateTarget = true;
        }
    }
    void OnTriggerEnter()
    {

        GameDataStatic.activateTarget = false;
        if (nextTarget)
        {
            nextTarget.SendMessage("SetTargetCam", SendMessageOptions.DontRequireReceiver);
        }
    }
}
