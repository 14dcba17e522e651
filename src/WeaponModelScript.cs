using System;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class WeaponModelScript : MonoBehaviour
{
  public GameObject objPlayer;

  /// <summary>
  /// Makes limb part of root: a new child of root named like the limb, skinned with the limb's material to
  /// root's bones of the same names.
  /// </summary>
  public void AddLimb (GameObject limb, GameObject root)
  {
    SkinnedMeshRenderer limbRenderer = (SkinnedMeshRenderer) limb.GetComponentInChildren(typeof (SkinnedMeshRenderer));
    GameObject part = new GameObject(limb.name);
    part.transform.parent = root.transform;
    SkinnedMeshRenderer renderer = (SkinnedMeshRenderer) part.AddComponent(typeof (SkinnedMeshRenderer));
    renderer.material = limbRenderer.material;
    Transform[] bones = new Transform[limbRenderer.bones.Length];
    for (int i = 0; i < bones.Length; i++)
      bones[i] = WeaponModelScript.FindBone(root.transform, limbRenderer.bones[i].name);
    renderer.bones = bones;
  }

  public static Transform FindBone (Transform parent, string boneName)
  {
    if (parent.name == boneName)
      return parent;
    foreach (Transform child in parent)
    {
      Transform found = WeaponModelScript.FindBone(child, boneName);
      if (found)
        return found;
    }
    return null;
  }
}
