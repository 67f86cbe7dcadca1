/*
 * Turns the object one degree around its local Y axis on every physics step, so its speed follows
 * the fixed timestep.
 */
using UnityEngine;

public class RotateObjY : MonoBehaviour
{
    private void FixedUpdate()
    {
        transform.Rotate(0, 1, 0);
    }


}
