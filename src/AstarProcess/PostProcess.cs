/*
 * Cycles any integer through four Unity colours in a fixed order, and holds visibility data for
 * one Edge: whether each end can be seen, the distances, nearest points and line positions.
 */
using UnityEngine;
public class AstarProcessing
{
	
}

namespace AstarProcess
{
	public class PostProcess
	{
		
		public static Color LoopingColor(int i)
		{
			// Brings i into 0..3 by steps of 4, so the switch below always matches; for example -5
			// becomes 3 and 9 becomes 1.
			for (; i < 0; i += 4);
			for (; i >= 4; i -= 4);
			
			switch (i) {
			case 0:
				return Color.red;
			case 1:
				return Color.green;
			case 2:
				return Color.blue;
			case 3:
				return Color.yellow;
			}
			
			return Color.red;
		}
		
	}
	
	public class CanSeeEdge
	{
		public Edge edge;
		
		public Vector3 nearestPoint1;
		public Vector3 nearestPoint2;
		
		
		public bool canSeeA = true;
		public bool canSeeB = true;
		public bool canSeeAny	{get {return canSeeA || canSeeB;}}
		public float distA = 9999999f;
		public float distB = 9999999f;
		
		public Edge.OnLinePosition pos1;
		public Edge.OnLinePosition pos2;
		
		public int index;
	
		public CanSeeEdge (Edge e)
		{
			edge = e;
			canSeeA = true;
			canSeeB = true;
		}
		
		public CanSeeEdge () {}
	}
}
