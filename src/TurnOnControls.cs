/*
 * Pressing V spawns the player prefab at this object's position and rotation, makes it the follow
 * camera's target, and then destroys this placeholder.
 */
using UnityEngine;

public class TurnOnControls : MonoBehaviour
{

    public SmoothFollow2 PlayerCamera;
    public GameObject thePlayer;

    void Update()
    {
        if (Input.GetKeyDown("v"))
        {
            GameObject myChar = Instantiate(thePlayer, transform.position, transform.rotation);
            // The new player becomes a child of the camera's parent in the hierarchy.
            myChar.transform.parent = PlayerCamera.transform.parent;
            PlayerCamera.target = myChar.transform;
            Destroy(this.gameObject);
        }
    }
}
