// Stand-in for the A* path-finding library's Edge: only the part CanSeeEdge uses, where a point lies along it.
namespace AstarProcess
{
	public class Edge
	{
		public enum OnLinePosition { Before, On, After }
	}
}
