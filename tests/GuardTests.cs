/*
 * Sets up a guard with a floor and a camera, then checks its behaviour over simulated time. The
 * scenes cover patrolling AINodes, pathing round a wall, noticing sight targets, players and
 * sounds, the investigate and return sequence, fainting, freezing, being scared and the emote
 * bubble. Each Run length is chosen to fall between two expected states, which are read from
 * position, yaw, materials, animation, layer and the order of Host.Sounds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuardTests : SceneTest
{
	MGSCamera cam;
	SoldierAI Guard(float yaw, AINode first = null)
	{
		Level.Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
		cam = Level.Camera(new Vector3(0, 1, -10));
		return Level.Guard(new Vector3(0, 1, 0), yaw, first);
	}

	/// <summary>
	/// The target is tagged Sightable with a notice range of 64, and its yaw of 270 faces -x, back
	/// toward a guard at the origin. It is activated only after its fields are set.
	/// </summary>
	static GameObject Target(Vector3 at, bool scare = false)
	{
		var go = Level.Make("Target", at);
		go.tag = "Sightable";
		var t = go.AddComponent<SightTarget>();
		t.myNoticeRange = 64;
		t.scare = scare;
		t.priority = 1;
		go.transform.rotation = Quaternion.Euler(0, 270, 0);
		go.active = true;
		return go;
	}

	static void Near(Vector3 expected, Component guard)
	{
		Vector3 d = guard.transform.position - expected;
		// Only horizontal distance counts, so the guard's height on the floor never fails the
		// check.
		Assert.True(new Vector3(d.x, 0, d.z).magnitude < 0.2f, "guard at " + guard.transform.position);
	}

	[Fact]
	public void PatrolsNodeToNodeWithDelaysAndTurnsToNodeAngle()
	{
		AINode a = Level.Node(new Vector3(-2, 1, 0), 0, 3), b = Level.Node(new Vector3(2, 1, 0), 0, 4, AINode.WalkType.Run);
		a.nextNode = b;
		b.nextNode = a;
		var guard = Guard(0, a);
		// The asserts trace the loop. The guard is still at its start just before 3 s. By 3.8 s it
		// is at x -1 facing -x (yaw 270). By 5 s it is at a and turned to a's angle of 0. It
		// passes x -1 again by 7.4 s and reaches b by 8.8 s.
		Run(2.9f);
		Near(Vector3.zero, guard);
		Run(0.9f);
		Assert.Equal(-1, guard.transform.position.x, 1);
		Assert.Equal(270, guard.transform.eulerAngles.y, 0);
		Run(1.2f);
		Near(new Vector3(-2, 1, 0), guard);
		Assert.Equal(0, guard.transform.eulerAngles.y, 0);
		Run(2.4f);
		Assert.Equal(-1, guard.transform.position.x, 1);
		Run(1.4f);
		Near(new Vector3(2, 1, 0), guard);
	}

	[Fact]
	public void PathGoesRoundWallAndIgnoredNodeKeepsSpot()
	{
		AINode a = Level.Node(new Vector3(-4, 1, 0), 0, 0.1f), b = Level.Node(new Vector3(9, 1, 9), 90, 6);
		b.ignoreNodePosition = true;
		a.nextNode = b;
		var guard = Guard(0, a);
		// The wall stands between the guard and a, so reaching a within 6 s means the path went
		// round it. Because b has ignoreNodePosition set, the guard stays at a's spot and only
		// turns to b's angle of 90.
		Level.Block("Wall", new Vector3(-2, 1, 0), new Vector3(0.5f, 4, 3));
		Run(6);
		Near(new Vector3(-4, 1, 0), guard);
		Run(2);
		Near(new Vector3(-4, 1, 0), guard);
		Assert.Equal(90, guard.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void SightNoticesInvestigatesLooksAroundAndReturns()
	{
		var guard = Guard(90);
		var target = Target(new Vector3(4, 1, 0));
		// A guard facing +x notices the target 4 units ahead within 0.1 s: it says huh and shows
		// the question bubble. After 2 s more it goes to investigate.
		Run(0.1f);
		Assert.Equal(new[] { "huh" }, Host.Sounds);
		Assert.Equal(guard.emote.questionMat, guard.emote.renderObject.renderer.material);
		Run(2);
		Assert.Equal("investigate_sight", Host.Sounds.Last());
		// Hiding the target still sends the guard to the spot where it was seen. After looking
		// around, the guard says imagination and walks back with its alert reset to 0.
		target.active = false;
		Run(1.7f);
		Near(new Vector3(4, 1, 0), guard);
		Run(4);
		Assert.Equal("imagination", Host.Sounds.Last());
		Run(2);
		Near(Vector3.zero, guard);
		Assert.Equal(0, guard.alertThreshhold);
	}

	[Fact]
	public void WallHidesTarget()
	{
		Guard(90);
		Target(new Vector3(4, 1, 0));
		// A wall between guard and target at x 2 blocks sight entirely, so no sound is played.
		Level.Block("Wall", new Vector3(2, 1, 0), new Vector3(0.5f, 4, 4));
		Run(1);
		Assert.Empty(Host.Sounds);
	}

	[Fact]
	public void AlertChimesShowsBangTurnsCameraAndEndsGame()
	{
		var guard = Guard(90);
		var ps = Level.Player(new Vector3(4, 0.75f, 0));
		var output = new StringWriter();
		// Console output is captured to see when GAME OVER is printed, and it is restored
		// afterwards.
		Console.SetOut(output);
		Run(0.3f);
		Assert.Equal(1, guard.alertThreshhold);
		Assert.Single(Host.Sounds, "alert_chime");
		Assert.Equal(guard.emote.exclamMat, guard.emote.renderObject.renderer.material);
		Assert.Equal(MGSCamera.CamMode.Alert, cam.currentMode);
		Assert.DoesNotContain("GAME OVER", output.ToString());
		// The alert chimes once, shows the exclamation mark and switches the camera to Alert
		// within 0.3 s. Game over follows within a second, with the camera turned onto the guard.
		// Asking for Default mode then has no effect.
		Run(1);
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("GAME OVER", output.ToString());
		Vector3 look = guard.transform.position - cam.transform.position;
		Assert.True(Vector3.Angle(cam.transform.forward, look) < 2);
		cam.SwitchMode(MGSCamera.CamMode.Default);
		Assert.Equal(MGSCamera.CamMode.Alert, cam.currentMode);
	}

	[Fact]
	public void HearsSoundInRangeThroughEar()
	{
		var guard = Guard(0);
		var far = Level.Make("Sound", new Vector3(3, 1, 0));
		far.AddComponent<AudibleSound>().soundRange = 4;
		far.active = true;
		Run(0.1f);
		// A sound with range 4 at distance 3 goes unheard and its object is gone within 0.1 s.
		Assert.False(far);
		Assert.Empty(Host.Sounds);
		var near = Level.Make("Sound", new Vector3(3, 1, 0));
		near.AddComponent<AudibleSound>().soundRange = 25;
		near.active = true;
		Run(0.3f);
		// The range 25 sound is heard: the guard turns to yaw 90 toward it, investigates, and
		// reaches the spot within 1.5 s.
		Assert.Equal(new[] { "huh" }, Host.Sounds);
		Assert.Equal(90, guard.transform.eulerAngles.y, 0);
		Run(2);
		Assert.Equal("investigate_hear", Host.Sounds.Last());
		Run(1.5f);
		Near(new Vector3(3, 1, 0), guard);
	}

	[Fact]
	public void FaintsSnoresWakesAndReturns()
	{
		var guard = Guard(0);
		var anim = guard.GetComponent<GuardAnimation>().animatingObject;
		Run(0.1f);
		guard.Faint();
		// Fainting moves the guard to a layer that cannot be shot. Shifting it 2 units checks that
		// it walks back to its start once awake.
		Assert.Equal(LayerMask.NameToLayer("EnemiesNotShootable"), guard.gameObject.layer);
		Assert.Equal("faint", Host.Sounds.Last());
		Run(1.5f);
		Assert.True(anim.IsPlaying("sleep"));
		guard.transform.position += Vector3.right * 2;
		Run(18.5f);
		// About 20 s of sleep gives six snores, then awaken, the Enemies layer again and the wake
		// animation.
		Assert.Equal(6, Host.Sounds.Count(s => s == "snore"));
		Assert.Equal("awaken", Host.Sounds.Last());
		Assert.Equal(LayerMask.NameToLayer("Enemies"), guard.gameObject.layer);
		Assert.True(anim.IsPlaying("wake"));
		Run(4);
		Assert.True(anim.IsPlaying("idle"));
		Near(Vector3.zero, guard);
	}

	[Fact]
	public void FreezesThawsAndReturns()
	{
		var guard = Guard(0);
		var skin = guard.GetComponentInChildren<SkinnedMeshRenderer>();
		var look = skin.material;
		Run(0.1f);
		guard.Freeze();
		Run(0.3f);
		// Freezing swaps in freezeMat, stops animation and spawns one smoke burst. After 20 s the
		// same material instance is back, followed by the faint sound, and the guard walks home.
		Assert.Equal(guard.freezeMat, skin.material);
		Assert.False(guard.GetComponent<GuardAnimation>().animatingObject.enabled);
		Assert.Single(Named("SmokeBurst(Clone)"));
		guard.transform.position += Vector3.right * 2;
		Run(20);
		Assert.Same(look, skin.material);
		Assert.Equal(LayerMask.NameToLayer("Enemies"), guard.gameObject.layer);
		Assert.Equal("faint", Host.Sounds.Last());
		Run(4);
		Near(Vector3.zero, guard);
	}

	[Fact]
	public void FearPointScaresAndTurnsGuardThenItReturns()
	{
		var guard = Guard(90);
		// The scaring target destroys itself after 5 s.
		Target(new Vector3(3, 1, 0), true).AddComponent<TimedKill>().dead_time = 5;
		Run(0.3f);
		Assert.Contains("scared", Host.Sounds);
		Assert.Equal(270, guard.transform.eulerAngles.y, 0);
		Assert.Equal(guard.emote.exclamMat, guard.emote.renderObject.renderer.material);
		Run(9.5f);
		// The guard keeps facing away at yaw 270 until about 10 s have passed. Only then does it
		// say imagination and turn back to 90, and it never says huh.
		Assert.Equal(270, guard.transform.eulerAngles.y, 0);
		Assert.DoesNotContain("imagination", Host.Sounds);
		Run(1);
		Assert.Equal("imagination", Host.Sounds.Last());
		Assert.DoesNotContain("huh", Host.Sounds);
		Run(1);
		Assert.Equal(90, guard.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void EmotePopsStretchesAndHides()
	{
		var emote = Guard(0).emote;
		var bubble = emote.renderObject.renderer;
		Host.Step(0.02f);
		emote.emote("question");
		// After 0.08 s the bubble is visible but squashed to a y scale of 0.53, and it reaches
		// full size by 0.18 s.
		Run(0.08f);
		Assert.True(bubble.enabled);
		Assert.Equal(emote.questionMat, bubble.material);
		Assert.Equal(0.53f, emote.transform.localScale.y, 2);
		Run(0.1f);
		Assert.Equal(Vector3.one, emote.transform.localScale);
		Run(1.9f);
		Assert.False(bubble.enabled);
		// wave shows nothing, while alert shows the exclamation material.
		emote.emote("wave");
		Run(0.1f);
		Assert.False(bubble.enabled);
		emote.emote("alert");
		Run(0.1f);
		Assert.True(bubble.enabled);
		Assert.Equal(emote.exclamMat, bubble.material);
	}
}
