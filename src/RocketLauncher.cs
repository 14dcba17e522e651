/*
 * Fires projectiles at a target, limited by a reload delay and an ammo count. A shot goes only
 * when a line cast from the launcher first hits that target. Fire_wp1 spawns the projectile at the
 * launcher and sends it toward the target at initialSpeed. Fire_wp2 spawns it at the hit point
 * without setting a velocity.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[System.Serializable]
public class RocketLauncher : MonoBehaviour
{
  public Rigidbody projectile;
  private float initialSpeed = 50f;
  public float reloadTime = 0.5f;
  public int ammoCount = 20;
  /// <summary>
  /// Starting at -10 lets the first shot pass the reload check at once.
  /// </summary>
  private float lastShot = -10f;

  public void Fire_wp1 (Transform target)
  {
    if (Time.time <= this.reloadTime + this.lastShot || this.ammoCount <= 0 || !target)
      return;
    RaycastHit hit = new RaycastHit();
    if (!Physics.Linecast(this.transform.position, target.position, out hit) || hit.transform != target)
      return;
    Rigidbody rocket = (Rigidbody) Object.Instantiate(this.projectile, this.transform.position, this.transform.rotation);
    rocket.velocity = (target.transform.position - this.transform.position).normalized * this.initialSpeed;
    // This stops the projectile from colliding with the launcher's root collider.
    Physics.IgnoreCollision(rocket.collider, this.transform.root.collider);
    --this.ammoCount;
    this.lastShot = Time.time;
  }

  public void Fire_wp2 (Transform target)
  {
    if (Time.time <= this.reloadTime + this.lastShot || this.ammoCount <= 0 || !target)
      return;
    RaycastHit hit = new RaycastHit();
    if (!Physics.Linecast(this.transform.position, target.position, out hit) || hit.transform != target)
      return;
    Rigidbody rocket = (Rigidbody) Object.Instantiate(this.projectile, hit.point, this.transform.rotation);
    Physics.IgnoreCollision(rocket.collider, this.transform.root.collider);
    --this.ammoCount;
    this.lastShot = Time.time;
  }
}
