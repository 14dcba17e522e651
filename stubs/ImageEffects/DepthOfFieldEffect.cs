// Stand-in for the camera's depth-of-field image effect: nothing is rendered, the focus is only held.
using UnityEngine;

public class DepthOfFieldEffect : MonoBehaviour
{
	public float focalDistance;
	public float focalRange;
}
