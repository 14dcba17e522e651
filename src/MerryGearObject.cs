using UnityEngine;

/// <summary>
/// Base of what can hear: an Ear hands each sound it hears to its target.
/// </summary>
public class MerryGearObject : MonoBehaviour {
	
	public virtual void Hear(AudibleSound ASObj){
	}
}
