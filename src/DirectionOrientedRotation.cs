/*
 * Each LateUpdate, eases this object toward the target's rotation with the pitch zeroed, or snaps
 * to look at the target. At start, any rigidbody has its rotation frozen.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class DirectionOrientedRotation : MonoBehaviour
{
  public Transform target;
  public float damping = 6f;
  public bool smooth = true;

  public void LateUpdate ()
  {
    if (this.target)
      if (this.smooth)
      {
        Quaternion rotation = this.target.rotation;
        Vector3 eulerAngles = rotation.eulerAngles;
        eulerAngles.x = 0f;
        rotation.eulerAngles = eulerAngles;
        // The blend fraction is deltaTime times damping, so 0.016 × 6 gives about 0.1 of the
        // remaining turn per frame.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * this.damping);
      }
      else
        this.transform.LookAt(this.target);
  }

  public void Start ()
  {
    if (this.rigidbody)
      this.rigidbody.freezeRotation = true;
  }
}
