/*
 * Sets up scenes for the smaller game scripts one at a time and checks their effect after a frame
 * or a timed run. The scripts cover weapon attaching, character death, the rocket launcher, the
 * camera mover, cursor locking, ignored colliders, the particle shader toggle and simple rotators,
 * bobbers, followers and timed killers. Objects are built inactive and switched on only once their
 * fields are set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallScriptTests : SceneTest
{
	static GameObject Make(string name, Vector3 at, GameObject parent = null)
	{
		var go = Level.Make(name, at, parent);
		// Children are switched on at once, while top-level objects stay off until the scene
		// switches them on.
		if (parent != null) go.active = true;
		return go;
	}

	[Fact]
	public void AttachWeaponsSkinsGunToPlayersBones()
	{
		var player = Make("Soldier", Vector3.zero);
		var hand = Make("Hand", new Vector3(1, 1, 0), player);
		player.active = true;
		var gun = Make("Gun", Vector3.zero);
		var skin = gun.AddComponent<SkinnedMeshRenderer>();
		skin.material = Level.Mat("gun");
		skin.bones = new[] { Make("Hand", Vector3.zero, gun).transform };
		var attach = Make("Attach", Vector3.zero);
		attach.AddComponent<AttachWeapons>().gun = gun;
		attach.AddComponent<WeaponModelScript>().objPlayer = player;
		attach.active = true;
		Host.Step(0.02f);
		// The gun is cloned under the player with its material shared and its bone remapped by
		// name to the player's own Hand. Only one clone exists.
		var limb = player.transform.Find("Gun(Clone)").GetComponent<SkinnedMeshRenderer>();
		Assert.Same(skin.material, limb.material);
		Assert.Same(hand.transform, limb.bones.Single());
		Assert.Single(Named("Gun(Clone)"));
	}

	[Fact]
	public void CharacterDamageDiesOnceIntoPosedReplacement()
	{
		var body = Make("Body", new Vector3(1, 0, 0));
		var arm = Make("Arm", new Vector3(1, 1, 0), body);
		arm.transform.rotation = Quaternion.Euler(0, 45, 0);
		var damage = body.AddComponent<CharacterDamage>();
		damage.dieSound = new AudioClip("die", 1);
		var dead = Make("Dead", Vector3.zero);
		Make("Arm", Vector3.zero, dead);
		damage.deadReplacement = dead.transform;
		body.active = true;
		damage.ApplyDamage(60);
		Host.Step(0.02f);
		// 60 damage leaves the body alive, while two more hits in one frame kill it and play the
		// die sound once.
		Assert.True(body);
		damage.ApplyDamage(60);
		damage.ApplyDamage(60);
		Host.Step(0.02f);
		Assert.False(body);
		Assert.Equal(new[] { "die" }, Host.Sounds);
		var copy = Named("Dead(Clone)").Single().transform.Find("Arm");
		// The replacement's Arm copies the live arm's position and its yaw of 45.
		Assert.Equal(new Vector3(1, 1, 0), copy.position);
		Assert.Equal(45, copy.eulerAngles.y, 1);
		// A one-shot audio object plays the 1 s clip and is gone within a second.
		Assert.Single(Named("One shot audio"));
		Run(1);
		Assert.Empty(Named("One shot audio"));
	}

	[Fact]
	public void RocketLauncherFiresWithClearLineAmmoAndReload()
	{
		var shooter = Make("Shooter", Vector3.zero);
		shooter.AddComponent<SphereCollider>();
		var launcher = shooter.AddComponent<RocketLauncher>();
		launcher.ammoCount = 3;
		var rocket = Make("Rocket", Vector3.zero);
		rocket.AddComponent<SphereCollider>().radius = 0.1f;
		launcher.projectile = rocket.AddComponent<Rigidbody>();
		launcher.projectile.useGravity = false;
		shooter.active = true;
		var target = Level.Block("Target", new Vector3(0, 0, 10), Vector3.one).transform;
		Host.Step(0.02f);
		launcher.Fire_wp1(target);
		// A second shot in the same frame is refused, so only one rocket exists.
		launcher.Fire_wp1(target);
		var fired = Named("Rocket(Clone)").Single();
		// It leaves at 50 units a second along +z, so one 0.02 s step carries it to z 1.
		Assert.Equal(new Vector3(0, 0, 50), fired.rigidbody.velocity);
		Host.Step(0.02f);
		Assert.Equal(new Vector3(0, 0, 1), fired.transform.position);
		Run(0.5f);
		launcher.Fire_wp2(target);
		// The second weapon places its rocket at z 9.5, the near face of the unit block centred at
		// z 10.
		Assert.Equal(new Vector3(0, 0, 9.5f), Named("Rocket(Clone)").Last().transform.position);
		foreach (var r in Named("Rocket(Clone)")) Object.Destroy(r);
		Run(0.6f);
		launcher.Fire_wp1(target);
		Run(0.6f);
		launcher.Fire_wp1(target);
		Assert.Single(Named("Rocket(Clone)"));
		// The ammo ends at 0, and only one rocket exists after these shots.
		Assert.Equal(0, launcher.ammoCount);
		launcher.ammoCount = 1;
		Level.Block("Wall", new Vector3(0, 0, 5), Vector3.one);
		Run(0.6f);
		// With ammo refilled, the wall at z 5 between shooter and target stops the shot.
		launcher.Fire_wp1(target);
		Assert.Single(Named("Rocket(Clone)"));
	}

	[Fact]
	public void CameraMoverPansZoomsAndOrbits()
	{
		Level.Block("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
		var go = Make("Mover", new Vector3(0, 10, -10));
		go.transform.rotation = Quaternion.Euler(45, 0, 0);
		var body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		var mover = go.AddComponent<camera_mover>();
		mover.mask = 1;
		mover.maxdist = 5;
		go.active = true;
		Input.Set("Vertical", 1);
		Run(0.5f);
		// Vertical input moves the mover only along z, even though it is pitched 45 degrees down.
		Assert.True(body.velocity.z > 0 && body.velocity.y == 0 && body.velocity.x == 0);
		Input.Set("Vertical", 0);
		Host.Step(0.02f);
		body.velocity = Vector3.zero;
		Input.Set("Zoom", -1);
		Run(0.5f);
		// Zoom -1 produces no motion, while Zoom 1 moves along the view, down and forward.
		Assert.Equal(Vector3.zero, body.velocity);
		Input.Set("Zoom", 1);
		Run(0.5f);
		Assert.True(body.velocity.y < 0 && body.velocity.z > 0);
		Input.Set("Zoom", 0);
		body.velocity = Vector3.zero;
		go.transform.position = new Vector3(5, 10, -10);
		Input.Set("Rotatex", 1);
		Run(1);
		// Rotatex 1 held for a second turns the yaw to 40 while the mover stays 10 units
		// horizontally from x 5, z 0. From height 10, the 45 degree view meets the ground at that
		// point. Pitched up to -30, the mover keeps the same orbit.
		Assert.Equal(40, go.transform.eulerAngles.y, 0);
		Assert.Equal(10, new Vector3(go.transform.position.x - 5, 0, go.transform.position.z).magnitude, 1);
		go.transform.rotation = Quaternion.Euler(-30, 40, 0);
		Run(1);
		Assert.Equal(80, go.transform.eulerAngles.y, 0);
		Assert.Equal(10, new Vector3(go.transform.position.x - 5, 0, go.transform.position.z).magnitude, 1);
	}

	[Fact]
	public void LockCursorAndLevelInitLockAndFreeIt()
	{
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		Make("Lock", Vector3.zero).AddComponent<LockCursor>().gameObject.active = true;
		Host.Step(0.02f);
		Application.platform = RuntimePlatform.LinuxPlayer;
		// The first frame alone leaves the cursor free, and a left click locks it.
		Assert.False(Screen.lockCursor);
		Input.Set("mouse 0", 1);
		Host.Step(0.02f);
		Assert.True(Screen.lockCursor);
		// Host.Reset empties the scene so that LevelInit is tried alone.
		Host.Reset();
		Level.Camera(new Vector3(0, 0, -10));
		Level.Block("Button", Vector3.zero, Vector3.one).AddComponent<LevelInit>();
		Host.Step(0.02f);
		// LevelInit locks the cursor on its first frame, escape frees it and a click locks it
		// again.
		Assert.True(Screen.lockCursor);
		Input.Set("escape", 1);
		Host.Step(0.02f);
		Assert.False(Screen.lockCursor);
		Input.Set("mouse 0", 1);
		Host.Step(0.02f);
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void IgnoreThingsHidesSpheresFromRaysAndPlayers()
	{
		var player = Make("Player", Vector3.zero);
		player.tag = "Player";
		player.AddComponent<SphereCollider>();
		player.AddComponent<Rigidbody>().useGravity = false;
		player.active = true;
		var thing = Make("Thing", Vector3.zero);
		Make("Ball", new Vector3(0.5f, 0, 0), thing).AddComponent<SphereCollider>();
		thing.AddComponent<IgnoreThings>();
		thing.active = true;
		Run(0.1f);
		// The ball overlaps the player, yet the player is not pushed. A ray from x 5 would meet
		// the ball's surface at x 1 first, but it hits the player. The ball is on the Ignore
		// Raycast layer, which DefaultRaycastLayers leaves out.
		Assert.Equal(Vector3.zero, player.transform.position);
		RaycastHit hit;
		Assert.True(Physics.Raycast(new Vector3(5, 0, 0), Vector3.left, out hit));
		Assert.Same(player.collider, hit.collider);
		Assert.Equal(LayerMask.NameToLayer("Ignore Raycast"), thing.transform.Find("Ball").gameObject.layer);
	}

	[Fact]
	public void SortParticlesToggleSwapsShaderOnSpace()
	{
		var go = Make("Particles", Vector3.zero);
		var particles = go.AddComponent<ParticleRenderer>();
		particles.material = Level.Mat("particles");
		var toggle = go.AddComponent<SortParticlesToggle>();
		toggle.shader1 = Shader.Find("Particles/Alpha Blended");
		toggle.particles = particles;
		go.active = true;
		Host.Step(0.02f);
		Assert.Same(toggle.shader1, particles.material.shader);
		Input.Set("space", 1);
		Run(0.1f);
		// Holding space for five frames switches the shader only once. A fresh press after a
		// release switches it back.
		Assert.Equal("Particles/~Additive-Multiply", particles.material.shader.name);
		Input.Set("space", 0);
		Host.Step(0.02f);
		Input.Set("space", 1);
		Host.Step(0.02f);
		Assert.Same(toggle.shader1, particles.material.shader);
	}

	[Fact]
	public void SmallMoversSpinBobFollowFaceAndDie()
	{
		var spin = Make("Spin", Vector3.zero);
		spin.AddComponent<STRRotate>().y = 90;
		var star = Make("Star", new Vector3(0, 2, 0));
		star.AddComponent<StarStreamerIdle>();
		var target = Make("Target", new Vector3(0, 0, 5));
		target.transform.rotation = Quaternion.Euler(30, 60, 0);
		var follower = Make("Follower", Vector3.zero);
		follower.AddComponent<DirectionOrientedRotation>().target = target.transform;
		var looker = Make("Looker", new Vector3(3, 0, 0));
		var look = looker.AddComponent<DirectionOrientedRotation>();
		look.target = target.transform;
		look.smooth = false;
		Level.Camera(new Vector3(0, 5, -10));
		var sprite = Make("Sprite", Vector3.zero);
		sprite.AddComponent<LookAtCameraYonly>();
		var doomed = Make("Doomed", Vector3.zero);
		doomed.AddComponent<TimedKill>().dead_time = 1;
		foreach (var go in new[] { spin, star, target, follower, looker, sprite, doomed }) go.active = true;
		Run(0.9f);
		Assert.True(doomed);
		Run(1.1f);
		Assert.False(doomed);
		// Spinning at 90 degrees a second gives a yaw of 180 after 2 s, and the star bobs 0.25
		// around y 2.
		Assert.Equal(180, spin.transform.eulerAngles.y, 0);
		Assert.Equal(2 + Mathf.Sin(Time.time) * 0.25f, star.transform.position.y, 3);
		// The smooth follower takes only the target's yaw of 60, not its pitch. The unsmoothed
		// looker faces the target's position along (-3, 0, 5).
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 60, 0), follower.transform.rotation) < 1);
		Assert.True(Vector3.Angle(new Vector3(-3, 0, 5), look.transform.forward) < 0.1f);
		// The sprite turns only about y, so it faces -z toward the camera.
		Assert.Equal(Vector3.back, sprite.transform.forward);
	}
}
