/*
 * At start, adds a StepHack component, looked up by its name, to the target object.
 */
using System;
using UnityEngine;

[Serializable]
public class StepHackInjector : MonoBehaviour
{
	public GameObject target;
	
	public StepHackInjector()
	{
	}
	
	public void Start()
	{
		target.AddComponent("StepHack");
	}
	
	public void Main()
	{
	}
}
