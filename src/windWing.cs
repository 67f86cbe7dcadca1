/*
 * Each physics step, swings the wing-arm bones along local x and centres the wing-leg bone between
 * the leg bones, offset and rotated halfway.
 */
using UnityEngine;

public class windWing : MonoBehaviour
{
  public Transform boneLegR;
  public Transform BoneLegL;
  public Transform BoneWingLeg;
  public Transform BoneWingArmR;
  public Transform BoneWingArmL;
  public float WindValue = 3.0F;
  public float windSpeed = 1.0f;

  private void FixedUpdate()
  {
    // With WindValue 3, the offset runs from -1.2 to 1.8 and back, at a rate set by windSpeed.
    float wind = -WindValue / 2.5f + Mathf.PingPong(Time.time * windSpeed, WindValue);
    BoneWingArmR.localPosition = new Vector3(wind, BoneWingArmR.localPosition.y, BoneWingArmR.localPosition.z);
    BoneWingArmL.localPosition = new Vector3(wind, BoneWingArmL.localPosition.y, BoneWingArmL.localPosition.z);
    Vector3 center = Vector3.Lerp(boneLegR.position, BoneLegL.position, 0.5f);
    BoneWingLeg.position = center + BoneWingLeg.right * wind;
    BoneWingLeg.rotation = Quaternion.Lerp(boneLegR.rotation, BoneLegL.rotation, 0.5f);
  }
}
