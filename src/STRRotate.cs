/*
 * Spins the object every frame, with x, y and z as degrees per second about each axis.
 */
using System;
using UnityEngine;

[System.Serializable]
public class STRRotate : MonoBehaviour
{
  public float x = 0f;
  public float y = 0f;
  public float z = 0f;

  public void Update ()
  {
    this.transform.Rotate(new Vector3(this.x, this.y, this.z) * Time.deltaTime);
  }
}
