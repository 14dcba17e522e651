using UnityEngine;

/// <summary>
/// Plays a character's footsteps on its AudioSource.
/// </summary>
public class Feet : MonoBehaviour {
	
	public AudioClip step1;
	public AudioClip step2;
	
	/// <summary>
	/// "step2" plays the second clip, any other step the first; nothing plays in the air.
	/// </summary>
	public void playStep(string step, bool grounded){
		if (!grounded) {
			return;
		}
		audio.clip = (step == "step2") ? step2 : step1;
		audio.Play();
	}
}
