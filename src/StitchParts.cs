using UnityEngine;

/// <summary>
/// Builds a character's visible model: the materials its skinned meshes start with, and the weapon model it
/// holds.
/// </summary>
public class StitchParts : MonoBehaviour {
	
	/// <summary>
	/// Where a weapon model is attached; the character itself when unset.
	/// </summary>
	public Transform weaponBone;
	
	private GameObject weaponModel;
	private SkinnedMeshRenderer[] skins;
	private Material[] startMats;
	
	void Awake() {
		skins = transform.root.GetComponentsInChildren<SkinnedMeshRenderer>();
		startMats = new Material[skins.Length];
		for (int i = 0; i < skins.Length; i++) {
			startMats[i] = skins[i].material;
		}
	}
	
	/// <summary>
	/// Puts the starting materials back and swaps the weapon model for a copy of prefab; null leaves none.
	/// </summary>
	public void EquipWeapon(GameObject prefab) {
		for (int i = 0; i < skins.Length; i++) {
			skins[i].material = startMats[i];
		}
		HideWeapon();
		if (prefab != null) {
			Transform bone = weaponBone ? weaponBone : transform;
			weaponModel = (GameObject)Instantiate(prefab, bone.position, bone.rotation);
			weaponModel.transform.parent = bone;
		}
	}
	
	public void HideWeapon() {
		if (weaponModel) {
			Destroy(weaponModel);
			weaponModel = null;
		}
	}
}
