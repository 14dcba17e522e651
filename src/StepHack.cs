/*
 * Forwards FootStepHack's string as a CheckFootStep message to this object and its ancestors.
 */
using System;
using UnityEngine;

[Serializable]
public class StepHack : MonoBehaviour
{
	public StepHack()
	{
	}
	
	public void FootStepHack(string param)
	{
		SendMessageUpwards("CheckFootStep", param);
	}
	
	public void Main()
	{
	}
}
