using UnityEngine;

/// <summary>
/// Sits on the grappling hook's head and knows whose hook it is.
/// </summary>
public class GrappleScript : MonoBehaviour {
	
	public PlayerScript player;
}
