/*
 * Sets the particle material to shader1 at start. Each press of space swaps it with a shader
 * looked up by name.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[System.Serializable]
public class SortParticlesToggle : MonoBehaviour
{
  public Shader shader1;
  private Shader shader2;
  public ParticleRenderer particles;
  private Shader currentShader;

  public void Start ()
  {
    this.currentShader = this.shader1;
    this.shader2 = Shader.Find("Particles/~Additive-Multiply");
    this.particles.material.shader = this.currentShader;
  }

  public void Update ()
  {
    if (!Input.GetKeyDown("space"))
      return;
    // Only shader1 switches to shader2, and any other current shader goes back to shader1.
    this.currentShader = !(this.currentShader == this.shader1) ? this.shader1 : this.shader2;
    this.particles.material.shader = this.currentShader;
  }
}
