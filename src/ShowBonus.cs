/*
 * Shows a bonus multiplier as "+N" text and plays the sound and animation on this object;
 * ShowMultiplier needs both an AudioSource and an Animation component.
 */
using UnityEngine;

public class ShowBonus : MonoBehaviour
{

    public TextMesh bonus;

    public void ShowMultiplier(int multiplier)
    {

        bonus.text = "+" + multiplier;
        GetComponent<AudioSource>().Play();
        GetComponent<Animation>().Play();
    }
}
