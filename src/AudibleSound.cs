/*
 * On its first Update, hands itself to every Hearing-tagged object's Ear, then destroys its own
 * GameObject.
 */
using UnityEngine;

public class AudibleSound : MonoBehaviour {
	
	public float soundRange;
	
	public void Start() {
	}
	
	public void Update() {
		GameObject[] possibleHearers = GameObject.FindGameObjectsWithTag("Hearing");
		foreach(GameObject ear in possibleHearers){
			ear.GetComponent<Ear>().Hear(this);
		}
		Destroy(gameObject);
	}
}
