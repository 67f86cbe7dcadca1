/*
 * Each frame, a left click becomes a physics raycast from this object's camera, and the first
 * collider hit is sent OnMouseDown, with missing receivers ignored.
 */
using UnityEngine;


public class GamePadOnMouseDown : MonoBehaviour {

	// Use this for initialization
    Camera thisCamera = null;
	void Start ()
    {
        thisCamera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hitInfo;
            Ray ray = thisCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitInfo))
            {
                hitInfo.transform.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
        }
	}
}
