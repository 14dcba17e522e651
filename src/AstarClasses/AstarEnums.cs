namespace AstarClasses{
	/// <summary>Heuristic formulas.</summary>
	public enum Formula {
		/// <summary>(H + Mathf.Sqrt(H))*0.5 where H is the euclidean distance</summary>
		HG,
		/// <summary>Euclidean heuristic only</summary>
		H,
		/// <summary>Sets H to 0. (A* becomes implicitly Dijkstras)</summary>
		G
	};
	
	
	/// <summary>Determines the height value of the generated graph.</summary>
	public enum Height{
		/// <summary>Sets height to 0 for all nodes</summary>
		Flat,
		/// <summary>Loads height values from a terrrain on the same GameObject</summary>
		Terrain,
		/// <summary>Raycasts to check for ground instead of using terrain</summary>
		Raycast
	}
	
	
	/// <summary>
	/// Chooses how the graph nodes are generated.
	/// </summary>
	public enum GridGenerator{
		/// <summary>Grid shaped graph.</summary>
		Grid,
		/// <summary>Grid shaped graph with nodes placed according to a texture</summary>
		Texture,
		/// <summary>Graph constucted from a mesh</summary>
		Mesh,
		Bounds,
		/// <summary>No autogeneration</summary>
		List,
		Procedural
	}
	
	
	/// <summary>
	/// Chooses what a graph link does.
	/// </summary>
	public enum LinkType{
		/// <summary>Adds a link somewhere else on the same graph</summary>
		Link,
		
		NodeDisabler,
		
		NodeEnabler,
		
		Disabler
	}
	
	/// <summary>Determines how nodes are placed on a mesh graph</summary>
	public enum MeshNodePosition{
		/// <summary>Nodes will be placed on the edges of the mesh if this is the option you choose</summary>
		Edge,
		/// <summary>Node center positions are used instead of edges</summary>
		Center
	}
	
	/// <summary>
	/// Determines what simplification mode to use for paths
	/// </summary>
	public enum Simplify{
		/// <summary>
		/// None keeps the path as found. Simple and Full simplify it more.
		/// </summary>
		None,Simple,Full
	}
	
	
	/// <summary>Which kind of coordinate system is to be used</summary>
	public enum CoordinateSystem {
		LeftHanded,
		RightHanded
	}
	
	/// <summary>
	/// Different types of shapes used for physics calculations for building the grid
	/// </summary>
	public enum PhysicsType {
		/// <summary>Small area check.</summary>
		OverlapSphere,
		
		/// <summary>
		/// A sphere will be moved from the start point to the end point and the sides of it will collide with objects.
		/// </summary>
		TouchSphere,
		
		/// <summary>Like TouchSphere but with a capsule</summary>
		TouchCapsule,
		
		/// <summary>A ray is casted from the start point to the end point and collides with objects.</summary>
		Raycast
	}
	
	/// <summary>
	/// A direction, either up or down.
	/// </summary>
	public enum UpDown {
		Up,
		Down
	}
	
	
	/// <summary>
	/// Number of neighbours each node connects to.
	/// </summary>
	public enum IsNeighbour{
		/// <summary>
		/// Eight also connects the diagonal neighbours. Four uses only the straight ones.
		/// </summary>
		Eight,
		Four
	}
	
	/// <summary>
	/// A mode for debugging.
	/// This will enable some gizmos to show some debug information.
	/// </summary>
	public enum DebugMode{
		/// <summary>
        /// For debugging, the area a node can be in is colored in so that areas can easily be distinguished from each other
        /// </summary>
        Areas,
		
		/// <summary>For debugging, colors nodes according to their angles</summary>
        Angles,
		
		/// <summary>Shows the H score of nodes in the color debug</summary>
        H,
		/// <summary>Shows the G score of nodes in the color debug</summary>
        G,
		/// <summary>Colors tiles according to current the F-Score (H+G) of the nodes</summary>
        F
	}
}
