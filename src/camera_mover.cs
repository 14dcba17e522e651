/*
 * Moves a rigidbody camera from input axes each frame. Horizontal and vertical input push it
 * across the ground plane, and zoom pushes it along its view direction. The rotation axes orbit it
 * around the point it looks at, found by a ray against the mask layers. When that ray finds
 * nothing, the last hit point is reused.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[System.Serializable]
public class camera_mover : MonoBehaviour
{
  public int speed = 10;
  public int rotspeed = 40;
  public int maxdist = 400;
  public LayerMask mask;
  private float horiz = 0;
  private float vert = 0;
  private float zoom = 0;
  private float roty = 0;
  private float rotx = 0;
  private RaycastHit hit;
  private RaycastHit prehit;

  public void LateUpdate ()
  {
    this.vert = Input.GetAxis("Vertical");
    this.horiz = Input.GetAxis("Horizontal");
    this.zoom = Input.GetAxis("Zoom");
    this.rotx = Input.GetAxis("Rotatex");
    this.roty = Input.GetAxis("Rotatey");
    if (this.horiz != 0 || this.vert != 0 || this.zoom != 0)
    {
      Vector3 up = this.transform.TransformDirection(Vector3.up);
      // Flattening and renormalising keeps panning level, so a tilted camera is not pushed up or
      // down by it.
      up.y = 0;
      up = up.normalized;
      Vector3 right = this.transform.TransformDirection(Vector3.right);
      right.y = 0;
      right = right.normalized;
      Vector3 forward = this.transform.TransformDirection(Vector3.forward);
      forward = forward.normalized;
      this.rigidbody.AddForce(right * Time.deltaTime * this.horiz * this.speed);
      this.rigidbody.AddForce(up * Time.deltaTime * this.vert * this.speed);
      // Above a height of maxdist, only positive zoom input is applied.
      if (this.transform.position.y <= this.maxdist || this.zoom > 0)
        this.rigidbody.AddForce(forward * Time.deltaTime * this.zoom * this.speed);
    }
    if (this.rotx != 0 || this.roty != 0)
    {
      Physics.Raycast(this.transform.position, this.transform.TransformDirection(Vector3.forward), out this.hit, 1500f, this.mask);
      // A missed ray leaves hit at its default zero point, which this check treats as no hit.
      if (this.hit.point != Vector3.zero)
      {
        this.transform.RotateAround(this.hit.point, Vector3.up, this.rotspeed * Time.deltaTime * this.rotx);
        this.transform.RotateAround(this.hit.point, this.transform.TransformDirection(Vector3.right), this.rotspeed * Time.deltaTime * this.roty);
        // The hit is kept so later frames can still orbit this point when the ray misses.
        this.prehit = this.hit;
      }
      else
      {
        this.transform.RotateAround(this.prehit.point, Vector3.up, this.rotspeed * Time.deltaTime * this.rotx);
        this.transform.RotateAround(this.prehit.point, this.transform.TransformDirection(Vector3.right), this.rotspeed * Time.deltaTime * this.roty);
      }
    }
  }
}
