using UnityEngine;

/// <summary>
/// The multiplier label: shows "x" and the multiplier.
/// </summary>
public class AddPoints : MonoBehaviour
{
    public void AddPoint(int m)
    {
        GetComponent<TextMesh>().text = "x" + m;
    }
}
