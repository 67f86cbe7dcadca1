/*
 * Sets the global Time.timeScale from timercontrol on every frame; the Inspector limits it to 0 to
 * 1, so 0.5 runs the game at half speed.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
    [Range(0, 1)]
    public float timercontrol = 1;
    void Update()
    {
        Time.timeScale = timercontrol;
    }


}
