/*
 * Checks that PostProcess.LoopingColor cycles through red, green, blue and yellow for 0 to 3 and
 * wraps negatives the same way, so -403 gives green, and that a new CanSeeEdge keeps its edge and
 * starts with canSeeAny set.
 */
using AstarProcess;
using UnityEngine;
using Xunit;

public class AstarTests : SceneTest
{
	[Fact]
	public void LoopingColorWrapsAnyIndexOntoFourColours()
	{
		Assert.Equal(Color.red, PostProcess.LoopingColor(0));
		Assert.Equal(Color.yellow, PostProcess.LoopingColor(-1));
		Assert.Equal(Color.blue, PostProcess.LoopingColor(6));
		Assert.Equal(Color.green, PostProcess.LoopingColor(-403));
		var edge = new Edge();
		var seen = new CanSeeEdge(edge);
		Assert.Same(edge, seen.edge);
		Assert.True(seen.canSeeAny);
	}
}
