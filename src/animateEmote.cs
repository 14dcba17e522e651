/*
 * Pops a question or alert mark into view when emote is called and hides it two seconds later;
 * timing uses real time, so it ignores time scale.
 */
using UnityEngine;

public class animateEmote : MonoBehaviour {
	
	float startTime;
	bool finished;
	
	public Transform renderObject;
	public Material questionMat;
	public Material exclamMat;
	
	private void Start() {
		startTime = 0;
		finished = true;
	}
	
	/// <summary>
	/// Any other emote type leaves the current state unchanged.
	/// </summary>
	public void emote(string emoteType) {
		if (emoteType == "question") {
			renderObject.GetComponent<MeshRenderer>().material = questionMat;
			startTime = Time.realtimeSinceStartup;
			finished = false;
		}
		else if (emoteType == "alert"){
			renderObject.GetComponent<MeshRenderer>().material = exclamMat;
			startTime = Time.realtimeSinceStartup;
			finished = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!finished) {
			renderObject.renderer.enabled = true;
			float tweenTime = 0.15f;
			Vector3 v = transform.localScale;
        	// Lerp clamps its factor, so after 0.15 s the scale settles at 1 by 1; at 0.075 s, y
        	// is 0.5 and x is 1.25.
        	v.y = Mathf.Lerp(0f, 1f, (Time.realtimeSinceStartup - startTime) / tweenTime );
			v.x = Mathf.Lerp(1.5f, 1f, (Time.realtimeSinceStartup - startTime) / tweenTime );
			transform.localScale = v;
			if (Time.realtimeSinceStartup >= startTime + 2.0f) {
				finished = true;
			}
		} 
		else {
			renderObject.renderer.enabled = false;
		}
	}
}
