/*
 * Does nothing each frame, because Update has an empty body.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class CameraOrientedMove : MonoBehaviour
{
  public void Update ()
  {
  }
}
