using UnityEngine;

/// <summary>
/// A scripted scene; while one runs the player holds still and its hook comes back from grappleTarget.
/// </summary>
public class Cutscene : MonoBehaviour {
	
	public GameObject grappleTarget;
	public float sceneStart;
}
