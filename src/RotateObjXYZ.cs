/*
 * Spins the object by rotateValue degrees per axis on every rendered frame, so its speed depends
 * on the frame rate.
 */
using UnityEngine;

public class RotateObjXYZ : MonoBehaviour
{

    public Vector3 rotateValue;

    private void Update()
    {
        transform.Rotate(rotateValue);
    }


}
