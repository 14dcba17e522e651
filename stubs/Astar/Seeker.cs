// Stand-in for the A* path-finding library's Seeker: not the library, a plain A* over a grid of cells round
// the two points, at the start's height, a step between cells blocked where a linecast meets a collider.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public float cellSize = 1;
	public float margin = 4;

	/// <summary>Finds the way and hands it to the AIFollow on this object; where end can't be reached, the way to the nearest cell.</summary>
	public void StartPath(Vector3 start, Vector3 end)
	{
		Collider own = collider;
		List<Collider> walls = Physics.All(Physics.DefaultRaycastLayers).Where(c => c != own).ToList();
		Vector3 min = new Vector3(Mathf.Min(start.x, end.x) - margin, start.y, Mathf.Min(start.z, end.z) - margin);
		int nx = (int)((Mathf.Abs(start.x - end.x) + 2 * margin) / cellSize) + 2, nz = (int)((Mathf.Abs(start.z - end.z) + 2 * margin) / cellSize) + 2;
		System.Func<int, Vector3> at = i => min + new Vector3(i % nx, 0, i / nx) * cellSize;
		System.Func<Vector3, int> cell = p => (int)System.Math.Round((p.x - min.x) / cellSize) + nx * (int)System.Math.Round((p.z - min.z) / cellSize);
		int from = cell(start), goal = cell(end), best = from;
		var cost = new Dictionary<int, float> { { from, 0 } };
		var back = new Dictionary<int, int>();
		var open = new PriorityQueue<int, float>();
		open.Enqueue(from, 0);
		while (open.Count > 0 && best != goal)
		{
			int c = open.Dequeue();
			if (Vector3.Distance(at(c), end) < Vector3.Distance(at(best), end)) best = c;
			for (int dx = -1; dx <= 1; dx++)
				for (int dz = -1; dz <= 1; dz++)
				{
					int x = c % nx + dx, z = c / nx + dz, n = x + nx * z;
					if (x < 0 || z < 0 || x >= nx || z >= nz || n == c || Blocked(walls, at(c), at(n))) continue;
					float g = cost[c] + Vector3.Distance(at(c), at(n));
					float old;
					if (cost.TryGetValue(n, out old) && old <= g) continue;
					cost[n] = g; back[n] = c;
					open.Enqueue(n, g + Vector3.Distance(at(n), end));
				}
		}
		var path = new List<Vector3> { best == goal ? end : at(best) };
		for (int c = best; c != from; c = back[c])
			if (back[c] != from) path.Insert(0, at(back[c]));
		path.Insert(0, start);
		GetComponent<AIFollow>().path = path;
	}

	static bool Blocked(List<Collider> walls, Vector3 a, Vector3 b)
	{
		float t; Vector3 n;
		return walls.Any(w => w.Raycast(a, (b - a).normalized, (b - a).magnitude, out t, out n));
	}
}
