/*
 * Picks a control hint sprite each time the object is enabled: sprites[0] for gyro mode and
 * sprites[1] for touch. In any other BaseGamePad mode the current sprite is left unchanged.
 */
using UnityEngine;

public class VerifyControlMode : MonoBehaviour
{

    /// <summary>
    /// Needs at least two entries, one for each mode checked.
    /// </summary>
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private SpriteRenderer spriteR;

    void OnEnable()
    {
        if (BaseGamePad.instance.gameMode == BaseGamePad.gMode.mobileGyro)
        {
            spriteR.sprite = sprites[0];
        }
        if (BaseGamePad.instance.gameMode == BaseGamePad.gMode.touch)
        {
            spriteR.sprite = sprites[1];
        }
    }
}
