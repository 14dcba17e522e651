using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene; the engine stand-in is static.</summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Reset();
		GameHandler.cutscene = false;
		GameHandler.respawnTime = 0;
	}

	protected static void Run(float seconds, float dt = 0.02f)
	{
		for (int i = 0; i < Math.Round(seconds / dt); i++) Host.Step(dt);
	}

	/// <summary>Holds a button for one frame.</summary>
	protected static void Press(string button)
	{
		Input.Set(button, 1);
		Host.Step(0.02f);
		Input.Set(button, 0);
	}

	protected static GameObject[] Named(string name)
	{
		return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == name).ToArray();
	}
}
