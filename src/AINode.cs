using UnityEngine;

/// <summary>
/// One stop of a guard's patrol; its rotation is the way the guard faces there.
/// </summary>
public class AINode : MonoBehaviour {
	
	public enum WalkType{Walk,Run};
	
	public float delayBefore;
	public WalkType walkType;
	public bool ignoreNodePosition;
	public AINode nextNode;
}
