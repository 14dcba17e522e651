using UnityEngine;

/// <summary>
/// Holds only public settings that Unity serializes for editing in the Inspector; no method in this
/// class reads them.
/// </summary>
public class CameraShift : MonoBehaviour {

	public bool isFollowCam;

	public float distance;

	public bool changeDOF;
	public Transform dofTarget;

	public bool playSound;
	public bool playedSound;
	public AudioClip[] audioClips;
	public string[] subTitles;

	public bool lockPlayer;

	public CameraShift nextShift;

	/// <summary>
	/// These three flags start as true unless they are changed in the Inspector or by other code.
	/// </summary>
	public bool sendPosition = true;
	public bool sendRotation = true;
	public bool changeDistance = true;
	
	void Awake()
	{
	}

	void Update()
	{

	}
}
