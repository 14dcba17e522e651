/*
 * Passes each heard sound straight on to myTarget, which must be assigned.
 */
using UnityEngine;

public class Ear : MonoBehaviour {
	
	public MerryGearObject myTarget;
	
	public void Hear(AudibleSound ASObj){
		myTarget.Hear(ASObj);
	}
	
}
