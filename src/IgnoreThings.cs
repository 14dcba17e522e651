/*
 * For every Player-tagged object that has a collider, moves each SphereCollider on this object and
 * its children to the Ignore Raycast layer and turns off physics collisions between that sphere
 * and the player's collider.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IgnoreThings : MonoBehaviour
{
	public IgnoreThings()
	{
	}
	
	public void Start()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		IEnumerator enumerator;
		int index = 0;
		for (int length = players.Length; index < length; index++)
		{
			if (RuntimeServices.ToBool(players[index].collider))
			{
				// The lookup is repeated for each player, so with two players every sphere is
				// re-layered twice and ignores both players' colliders.
				object spheres = GetComponentsInChildren(typeof(SphereCollider));
				enumerator = ((IEnumerable)spheres).GetEnumerator();
				while (enumerator.MoveNext())
				{
					object sphere = enumerator.Current;
					int layer = LayerMask.NameToLayer("Ignore Raycast");
					object sphereObject = RuntimeServices.GetProperty(sphere, "gameObject");
					RuntimeServices.SetProperty(sphereObject, "layer", layer);	
					Physics.IgnoreCollision
						((Collider)RuntimeServices.Coerce(sphere, typeof(Collider)), players[index].collider);
				}
			}
		}
	}
	
	public void Main()
	{
	}
}
