// Stand-in for the A* path-finding library's AIFollow: not the library; walks its object along the path that
// its Seeker found, with its CharacterController, facing its way.
using System.Collections.Generic;
using UnityEngine;

public class AIFollow : MonoBehaviour
{
	public float speed = 3;
	internal List<Vector3> path;

	/// <summary>True when it has no path left: none given, walked to its end, or stopped.</summary>
	public bool HasReachedTarget() { return path == null; }

	public void Stop() { path = null; }

	void Update()
	{
		if (path == null) return;
		Vector3 to = path[0] - transform.position;
		to.y = 0;
		if (to.magnitude < 0.05f)
		{
			path.RemoveAt(0);
			if (path.Count == 0) path = null;
			return;
		}
		Vector3 move = to.normalized * Mathf.Min(speed * Time.deltaTime, to.magnitude);
		CharacterController controller = GetComponent<CharacterController>();
		if (controller != null) controller.Move(move);
		else transform.position += move;
		transform.rotation = Quaternion.LookRotation(to);
	}
}
