/*
 * Each LateUpdate, faces the main camera at the object's own height, so it rotates only about Y.
 */
using UnityEngine;

public class LookAtCameraYonly : MonoBehaviour {
	
	void LateUpdate () {
		Camera myCam = Camera.main;
		Vector3 camDiff = (myCam.transform.position - transform.position);
		camDiff.z = 0;
		camDiff.x = 0;
		transform.LookAt(myCam.transform.position - camDiff);
	}
}
