/*
 * Makes the object bob and sway around its pose at Start. It rises and falls 0.25 units on a sine
 * of time and tilts up to 5 degrees about x and z, with x at half the rate.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class StarStreamerIdle : MonoBehaviour
{
  public Vector3 startPos;
  public Vector3 startRot;

  public void Start ()
  {
    this.startPos = this.transform.position;
    this.startRot = this.transform.rotation.eulerAngles;
  }

  public void Update ()
  {
    this.transform.position = this.startPos + new Vector3(0.0f, Mathf.Sin(Time.time) * 0.25f, 0.0f);
    Vector3 angles = this.startRot + new Vector3(Mathf.Sin(Time.time / 2f) * 5f, 0.0f, Mathf.Sin(Time.time) * 5f);
    Quaternion rotation = this.transform.rotation;
    rotation.eulerAngles = angles;
    this.transform.rotation = rotation;
  }
}
