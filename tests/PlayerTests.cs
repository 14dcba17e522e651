/*
 * Drives a PlayerScript on a 60 by 60 floor with a camera, checking both movement and the grapple.
 * The movement scenes cover falling, walking, walls, ledges, ceilings, slopes, rotator corners,
 * death and respawn. The grapple scenes cover attaching, pulling, returning, and holding a pogo.
 * Input is set through Input.Set or Press, and frames are run before positions, states, sounds and
 * drawn textures are read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	MGSCamera cam;
	GameObject floor;
	PlayerScript Scene(Vector3 at)
	{
		// The floor's top is at y 0, so a player standing on it rests at y 0.75.
		floor = Level.Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
		cam = Level.Camera(new Vector3(at.x, 1, -10));
		return Level.Player(at);
	}

	[Fact]
	public void WalksFallsLandsAndStopsAtWall()
	{
		// Dropped from 15, the player is still falling at 0.5 s and has landed by 1.5 s, with
		// exactly one land sound and one dust particle.
		var ps = Scene(new Vector3(0, 15, 0));
		Level.Block("Wall", new Vector3(5.5f, 2, 0), new Vector3(1, 4, 4));
		Run(0.5f);
		Assert.False(ps.grounded);
		Run(1);
		Assert.True(ps.grounded);
		Assert.Equal(0.75f, ps.transform.position.y, 2);
		Assert.Single(Host.Sounds, "land");
		Assert.Equal(1, ps.myFootDust.particleCount);
		Input.Set("Horizontal", 1);
		Run(0.4f);
		// After 0.4 s of input x is 2, a speed of 5 units a second, and the body faces +x.
		Assert.Equal(2, ps.transform.position.x, 1);
		Assert.True(Vector3.Angle(ps.animObj.forward, Vector3.right) < 5);
		Run(2);
		float x = ps.transform.position.x;
		// The wall spans x 5 to 6, so the player stops short of its face at 5.
		Assert.InRange(x, 4.5f, 5 - 0.15f);
		int steps = Host.Sounds.Count(s => s.StartsWith("step"));
		Run(1);
		// Pushing on into the wall moves nothing, reports speed 0 and adds no footsteps.
		Assert.Equal(x, ps.transform.position.x, 2);
		Assert.Equal(0, ps.GetSpeed());
		Assert.Equal(steps, Host.Sounds.Count(s => s.StartsWith("step")));
		Input.Set("Horizontal", -1);
		Run(0.5f);
		Assert.True(Vector3.Angle(ps.animObj.forward, Vector3.left) < 5);
		Assert.Single(Host.Sounds, "land");
	}

	[Fact]
	public void WalksOffLedgeAndLandsBelow()
	{
		var ps = Scene(new Vector3(0, 3.75f, 0));
		// The ledge spans x -4 to 0 with its top at y 3, so the player starts standing at its
		// edge. Walking right drops it onto the floor between x 6 and 8.
		Level.Block("Ledge", new Vector3(-2, 1.5f, 0), new Vector3(4, 3, 4));
		Run(0.2f);
		Assert.True(ps.grounded);
		Input.Set("Horizontal", 1);
		Run(1.5f);
		Assert.True(ps.grounded);
		Assert.Equal(0.75f, ps.transform.position.y, 2);
		Assert.Equal(Vector3.up, ps.groundVector);
		Assert.InRange(ps.transform.position.x, 6, 8);
	}

	[Fact]
	public void WallCeilingAndSlopeContacts()
	{
		var ps = Scene(new Vector3(0, 0.75f, 0));
		Level.Block("Wall", new Vector3(1, 0.75f, 0), new Vector3(0.2f, 0.2f, 4));
		Run(0.1f);
		Assert.True(ps.checkSide(Vector3.right));
		// The block's near face is at x 0.9, and the player is pushed back to x -0.1, one unit
		// short of it.
		Assert.Equal(-0.1f, ps.transform.position.x, 2);
		Assert.False(ps.checkSide(Vector3.left));
		Level.Block("Ceiling", new Vector3(0, 2.2f, 0), new Vector3(4, 1, 4));
		// The ceiling's underside is at y 1.7. An upward push of 10 into it sets lockUpDir and
		// leaves only horizontal movement.
		ps.verticalMovement = Vector3.up * 10;
		Run(0.1f);
		Assert.True(ps.lockUpDir);
		Assert.Equal(Vector3.zero, ps.moveDirection - ps.horizontalMovement);
		foreach (float angle in new[] { 35f, 25f })
		{
			ps.grounded = false;
			Vector3 normal = Quaternion.Euler(0, 0, angle) * Vector3.up;
			// Each contact normal is tilted by the given angle about z and placed at the player's
			// feet. Only a tilt within SlopeAngle counts as ground.
			ps.OnCollisionStay(new Collision { collider = floor.collider, contacts = new[] { new ContactPoint { normal = normal, point = Vector3.Scale(ps.transform.position, new Vector3(1, 0, 1)) } } });
			Assert.Equal(angle <= ps.SlopeAngle, ps.grounded);
		}
	}

	/// <summary>The hook thrown up at a ledge on the given layer.</summary>
	PlayerScript Grapple(int layer)
	{
		var ps = Scene(new Vector3(3, 0.75f, 0));
		// The ledge spans y 6 to 7 above x 6 to 10, and one short run lets the player settle
		// before Action is held.
		Level.Block("Ledge", new Vector3(8, 6.5f, 0), new Vector3(4, 1, 4), layer);
		Run(0.1f);
		Input.Set("Action", 1);
		return ps;
	}

	[Fact]
	public void GrappleAttachesPullsAndContactEndsIt()
	{
		var ps = Grapple(0);
		Run(0.5f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_PULL, ps.grappleState);
		// The hook rests between y 5.4 and 6, at or just under the ledge's underside, and the line
		// is drawn.
		Assert.InRange(ps.hookHead.transform.position.y, 5.4f, 6);
		Assert.True(ps.grappleLine.enabled);
		Run(1);
		Assert.Contains("grapple_reel", Host.Sounds);
		Assert.True(ps.transform.position.y > 4);
		Assert.NotEqual(PlayerScript.GrappleStates.GRAPPLE_PULL, ps.grappleState);
		// Within 1.5 s the player is reeled above y 4. The sounds run start, attach and reel, the
		// pull has ended, and the last sound is detach.
		Assert.Equal(new[] { "grapple_start", "grapple_attach", "grapple_reel" }, Host.Sounds.Distinct().Take(3));
		Assert.Equal("grapple_detach", Host.Sounds.Last());
	}

	[Fact]
	public void ReleasingActionEndsPullWithJumpBoost()
	{
		var ps = Grapple(0);
		Run(0.6f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_PULL, ps.grappleState);
		Input.Set("Action", 0);
		Host.Step(0.02f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_RETURN, ps.grappleState);
		// Letting go of Action mid-pull sends the hook back and gives an upward jump of jumpSpeed.
		Assert.Equal(Vector3.up * ps.jumpSpeed, ps.verticalMovement);
	}

	[Fact]
	public void UnstreamableSurfaceSendsHookBack()
	{
		var ps = Grapple(LayerMask.NameToLayer("Unstreamable"));
		Run(0.5f);
		// A ledge on the Unstreamable layer sends the hook back without attaching, and it is home
		// within another 0.5 s.
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_RETURN, ps.grappleState);
		Run(0.5f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_NONE, ps.grappleState);
		Assert.DoesNotContain("grapple_attach", Host.Sounds);
	}

	[Fact]
	public void HookStoppedHalfwayReturnsFromHalfway()
	{
		var ps = Scene(new Vector3(3, 0.75f, 0));
		Run(0.1f);
		Input.Set("Action", 1);
		Run(0.26f);
		// With no ledge, releasing Action after 0.26 s of flight brings the hook back within 0.2
		// s, sooner than a full throw.
		Input.Set("Action", 0);
		Host.Step(0.02f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_RETURN, ps.grappleState);
		Run(0.1f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_RETURN, ps.grappleState);
		Run(0.1f);
		Assert.Equal(PlayerScript.GrappleStates.GRAPPLE_NONE, ps.grappleState);
	}

	[Fact]
	public void GrapplingThePogoHoldsItForOneBounce()
	{
		var ps = Scene(new Vector3(0, 0.75f, 0));
		var pogo = Level.Pogo(new Vector3(3.5f, 4.3f, 0));
		Run(0.1f);
		Input.Set("Action", 1);
		Run(1.2f);
		// Catching the pogo destroys the scene object and puts its model under myGun1. One bounce
		// later, the model and the hold are gone and the player is above y 2.
		Assert.False(pogo);
		Assert.Equal(PlayerScript.Hold.POGO, ps.held);
		Assert.Equal("PogoModel(Clone)", ps.myGun1.GetChild(0).name);
		Run(1.5f);
		Assert.Equal(PlayerScript.Hold.NONE, ps.held);
		Assert.Single(Host.Sounds, "bounce");
		Assert.Equal(0, ps.myGun1.childCount);
		Assert.True(ps.transform.position.y > 2);
	}

	[Fact]
	public void RotatorCornerTurnsMovementPlane()
	{
		var ps = Scene(new Vector3(0, 0.75f, 0));
		Level.Block("Rotator", new Vector3(0, 1.5f, 2), new Vector3(4, 3, 2)).tag = "RotatorTag";
		Run(0.1f);
		Assert.Equal(Vector3.forward, ps.camForwardVector);
		Input.Set("Horizontal", 1);
		Run(1);
		// Walking into the RotatorTag block turns the movement plane, so forward becomes -x and
		// right becomes +z. The player carries on past z 1.5.
		Assert.Equal(Vector3.left, ps.camForwardVector);
		Assert.Equal(Vector3.forward, ps.rightVector);
		Assert.True(ps.transform.position.z > 1.5f);
	}

	[Fact]
	public void DyingLeavesRagdollAndRespawnsAtCheckpoint()
	{
		var ps = Scene(new Vector3(0, 0.75f, 0));
		Level.Block("Rotator", new Vector3(0, 1.5f, 2), new Vector3(4, 3, 2)).tag = "RotatorTag";
		Input.Set("Horizontal", 1);
		Run(1);
		Assert.Equal(Vector3.left, ps.camForwardVector);
		Input.Set("Horizontal", 0);
		Press("r");
		Assert.False(ps.gameObject.activeSelf);
		Assert.False(ps.isAlive);
		// Pressing r kills the player. It plays die and then die_explosion, flashes the screen,
		// moves the camera onto the ragdoll's Hips and silences the music.
		Assert.Equal(new[] { "die", "die_explosion" }, Host.Sounds.Skip(Host.Sounds.Count - 2));
		Assert.Contains(cam.FlashTexture, Host.Drawn);
		Assert.Equal("Hips", cam.target.name);
		Assert.Equal(0, cam.musicVolume);
		Run(2.9f);
		Assert.False(ps.gameObject.activeSelf);
		while (!ps.gameObject.activeSelf) Host.Step(0.02f);
		Assert.True(ps.hookHead.activeSelf && ps.isAlive);
		Assert.Same(ps.transform, cam.target);
		Assert.Equal(0.1f, cam.musicVolume, 2);
		Host.Step(0.02f);
		// Respawn puts the player back at its start with the forward plane reset. Left input then
		// moves it along -x with z held at 0.
		Assert.Equal(new Vector3(0, 0.75f, 0), ps.transform.position);
		Assert.Equal(Vector3.forward, ps.camForwardVector);
		Input.Set("Horizontal", -1);
		Run(0.2f);
		Assert.Equal(0, ps.transform.position.z, 2);
		Assert.True(ps.transform.position.x < -0.5f);
	}

	[Fact]
	public void WalkingStepsReachFeetOncePerStepName()
	{
		var ps = Scene(new Vector3(0, 0.75f, 0));
		Run(0.1f);
		Assert.NotNull(ps.animObj.GetComponent<StepHack>());
		Input.Set("Horizontal", 1);
		Run(1);
		var steps = Host.Sounds.Where(s => s.StartsWith("step")).ToList();
		Assert.True(steps.Count >= 3);
		// Zip pairs each step with the one before, so no two footsteps in a row share a name.
		Assert.All(steps.Skip(1).Zip(steps, (b, a) => a != b), Assert.True);
		ps.CheckFootStep("step9");
		ps.CheckFootStep("step9");
		// Two calls with the same step name add only one sound.
		Assert.Equal(steps.Count + 1, Host.Sounds.Count(s => s.StartsWith("step")));
	}
}
