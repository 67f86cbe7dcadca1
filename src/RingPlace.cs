/*
 * Runs a chain of rings. When a ring is cleared it reports to controlApp, hides the target
 * indicator, plays a sound, and activates and starts the next ring before destroying itself.
 * Begin, sent by name from the previous ring, scales the ring up. After one second it points the
 * CameraRing object at the ring and sets GameDataStatic.activateTarget again.
 */
using System.Collections;
using UnityEngine;

public class RingPlace : MonoBehaviour
{

    public GameObject nextRing;

    private IEnumerator Begin()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easeType", iTween.EaseType.easeInSine));
        GameObject CameraTarget = GameObject.FindWithTag("CameraRing");
        yield return new WaitForSeconds(1f);
        if (CameraTarget)
        {
            CameraTarget.SendMessage("SetTarget", this.gameObject);
        }
        GameDataStatic.activateTarget = true;
    }



    public void ClearRing()
    {
        GameObject controlApp = GameObject.FindGameObjectWithTag("controlApp");
        controlApp.SendMessage("AddRingCleared", SendMessageOptions.DontRequireReceiver);
        GameDataStatic.activateTarget = false;
        // The coroutine has to start before Destroy; the 0.5 second destroy delay gives it time to
        // activate the next ring and message it.
        if (nextRing != null) StartCoroutine("SetNextRing");
        GameData getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();
        getGameData.PlaySound("RingCleared");
        Destroy(this.gameObject, 0.5f);
    }

    private IEnumerator SetNextRing()
    {
        nextRing.SetActive(true);
        // Waiting until the end of the frame gives the newly activated ring a frame before Begin
        // is sent to it.
        yield return new WaitForEndOfFrame();
        nextRing.SendMessage("Begin", SendMessageOptions.DontRequireReceiver);
    }
}
