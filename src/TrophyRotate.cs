/*
 * Turns the object two degrees around its local Y axis on every physics step, so its speed follows
 * the fixed timestep.
 */
using UnityEngine;

public class TrophyRotate : MonoBehaviour
{
    void FixedUpdate()
    {
        transform.Rotate(0, 2, 0);
    }


}
