/*
 * Tracks a character's hit points and, once they reach zero, destroys it. It then plays an
 * optional death sound at its position and swaps in an optional replacement posed like the
 * original. ApplyDamage calls Detonate, which uses PlayAudioClip to spawn a self-removing audio
 * object and CopyTransformsRecurse to pose the replacement's children by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using UnityRuntimeServices = UnityScript.Lang.UnityRuntimeServices;

[System.Serializable]
public class CharacterDamage : MonoBehaviour
{
  public float hitPoints = 100f;
  public Transform deadReplacement;
  public AudioClip dieSound;

  public void ApplyDamage (float damage)
  {
    // An already dead character ignores further damage, so ApplyDamage does not reach Detonate
    // again.
    if (this.hitPoints <= 0)
      return;
    this.hitPoints -= damage;
    // With 100 hit points, 30 damage leaves 70 and returns, while 100 damage leaves 0 and
    // detonates.
    if (this.hitPoints > 0)
      return;
    this.Detonate();
  }

  public void Detonate ()
  {
    // Unity defers Destroy to the end of the frame, so this transform can still be read below.
    Object.Destroy(this.gameObject);
    if (this.dieSound)
      this.PlayAudioClip(this.dieSound, this.transform.position, 1, 0.1f);
    if (!this.deadReplacement)
      return;
    Transform clone = (Transform) Object.Instantiate(this.deadReplacement, this.transform.position, this.transform.rotation);
    CopyTransformsRecurse(this.transform, clone);
  }

  public static void CopyTransformsRecurse (Transform src, Transform dst)
  {
    dst.position = src.position;
    dst.rotation = src.rotation;
    IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(dst);
    while (enumerator.MoveNext())
    {
      Transform child = (Transform) RuntimeServices.Coerce(enumerator.Current, typeof (Transform));
      // Only direct children of the source are matched by name, and a child with no namesake keeps
      // the prefab's pose.
      Transform srcChild = src.Find(child.name);
      UnityRuntimeServices.Update(enumerator, child);
      if (srcChild)
      {
        CharacterDamage.CopyTransformsRecurse(srcChild, child);
        UnityRuntimeServices.Update(enumerator, child);
      }
    }
  }

  public AudioSource PlayAudioClip (AudioClip clip, Vector3 position, float volume, float max)
  {
    GameObject audioObject = new GameObject("One shot audio");
    audioObject.transform.position = position;
    AudioSource audioSource = (AudioSource) audioObject.AddComponent(typeof (AudioSource));
    audioSource.clip = clip;
    audioSource.volume = volume;
    audioSource.maxVolume = max;
    audioSource.Play();
    // The audio object removes itself after the clip's length in seconds.
    Object.Destroy(audioObject, clip.length);
    return audioSource;
  }
}
