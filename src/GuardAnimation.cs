/*
 * Lets a guard stop one named clip on its model's Animation.
 */
using UnityEngine;

public class GuardAnimation : MonoBehaviour {
	
	public Animation animatingObject;
	
	public void StopAnimation(string animName){
		animatingObject.Stop(animName);
	}
}
