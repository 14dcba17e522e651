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
		object obj = UnityEngine.Object.Instantiate(gun, ((Component)this).transform.position, ((Component)this).transform.rotation);
		// A WeaponModelScript must be on this same object, since it is looked up by name.
		object weapons = ((Component)this).GetComponent("WeaponModelScript");
		UnityRuntimeServices.Invoke(weapons, "AddLimb", new object[2]
		{
			obj,
			RuntimeServices.GetProperty(weapons, "objPlayer")
		}, typeof(MonoBehaviour));
		// The spawned copy is destroyed once AddLimb has been given it. Destroy takes effect at
		// the end of the frame.
		UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(obj, typeof(UnityEngine.Object)));
	}
	
	public void Main()
	{
	}
}
