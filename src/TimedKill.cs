/*
 * Destroys its game object once dead_time seconds have passed since Start, checking every frame.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class TimedKill : MonoBehaviour
{
  public float dead_time = 10f;
  private float time_of_death = 10f;

  public void Start ()
  {
    this.time_of_death = Time.time + this.dead_time;
  }

  public void Update ()
  {
    if (Time.time > this.time_of_death)
      Object.Destroy(this.gameObject);
  }
}
