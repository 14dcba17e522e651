/*
 * Spawns a copy of the gun at this object's position and rotation, passes it and the
 * WeaponModelScript component's objPlayer value to that component's AddLimb through late-bound
 * calls, then destroys the copy.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AttachWeapons : MonoBehaviour
{
	public GameObject gun;
	
	public AttachWeapons()
	{
	}
	
	public void Start()
	{
		UnityEngine.Object obj = UnityEngine.Object.Instantiate(gun, transform.position, transform.rotation);
		object weapons = GetComponent("WeaponModelScript");
		UnityRuntimeServices.Invoke(weapons, "AddLimb", new object[2]
		{
			obj,
			RuntimeServices.GetProperty(weapons, "objPlayer")
		}, typeof(MonoBehaviour));
		UnityEngine.Object.Destroy(obj);
	}
	
	public void Main()
	{
	}
}
