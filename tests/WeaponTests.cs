/*
 * Tests the player's weapon cycle. Scene builds a floor, a camera and a player. Each test then
 * drives input with Press and Input.Set, advances time with Run or Host.Step, and checks sounds,
 * drawn HUD items, spawned clones, animations and materials. NoticeDistance resets the host and
 * rebuilds the scene on every call, so tests can compare how near a walking guard gets before it
 * says "huh" with different weapons held.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : SceneTest
{
	/// <summary>
	/// Set by Scene so tests can compare camera rotation and kick angle before and after a shot.
	/// </summary>
	MGSCamera cam;
	PlayerScript Scene()
	{
		Level.Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
		cam = Level.Camera(new Vector3(0, 1, -10));
		var ps = Level.Player(new Vector3(0, 0.75f, 0));
		Run(1);
		return ps;
	}

	[Fact]
	public void Fire3SwitchesWeaponsShowingModelAndBlinkingIcon()
	{
		var ps = Scene();
		Press("Fire3");
		Assert.IsType<Weapon_Pistol>(ps.myCurrentWeapon);
		Assert.Equal("PistolModel(Clone)", ps.myGun1.GetChild(0).name);
		Assert.Contains(ps.myCurrentWeapon.myHUDIcon, Host.Drawn);
		// At 0.26 s the pistol's HUD icon is in its hidden blink phase.
		Run(0.26f);
		Assert.DoesNotContain(ps.myCurrentWeapon.myHUDIcon, Host.Drawn);
		// After two more seconds the blinking has ended and the icon is drawn steadily.
		Run(2);
		Assert.Equal(0, ps.BlinkCount);
		Assert.Contains(ps.myCurrentWeapon.myHUDIcon, Host.Drawn);
		Press("Fire3");
		Host.Step(0.02f);
		Assert.IsType<Weapon_Nagant>(ps.myCurrentWeapon);
		// Single fails if the pistol model stayed in the slot beside the Nagant model.
		Assert.Equal("NagantModel(Clone)", ps.myGun1.Cast<Transform>().Single().name);
		// Five presses in all wrap the index from 0 back to 0, so the cycle holds five slots.
		Press("Fire3"); Press("Fire3"); Press("Fire3");
		Assert.IsType<Weapon_None>(ps.myCurrentWeapon);
		Assert.Equal(0, ps.myCurrentWeaponIndex);
	}

	[Fact]
	public void PistolAimFreezesNearGuardAndShotMakesFarGuardFaint()
	{
		var ps = Scene();
		// At 5 units the guard is out of freeze range; the near guard at 2 units later gets
		// frozen.
		var far = Level.Guard(new Vector3(0, 1, 5), 0, null);
		Press("Fire3");
		Input.Set("Fire2", 1);
		Run(0.1f);
		Assert.True(ps.Aiming);
		Assert.Contains("pistol_cock", Host.Sounds);
		Assert.Contains(ps.myCurrentWeapon.myCrossHair, Host.Drawn);
		Assert.DoesNotContain("freeze", Host.Sounds);
		// Taken before firing so the recoil kick can be measured against it.
		Quaternion follow = cam.transform.rotation;
		Press("Fire1");
		var pistol = (Weapon_Pistol)ps.myCurrentWeapon;
		Assert.Equal(1, pistol.myMuzzle.particleCount);
		Run(0.08f);
		// Within 0.08 s the kick reaches between 70% and 100% of the camera's desired kick.
		Assert.InRange(Quaternion.Angle(follow, cam.transform.rotation), 0.7f * cam.desiredKickAngle.magnitude, cam.desiredKickAngle.magnitude);
		Assert.Equal(new[] { "pistol_fire", "hit_body", "faint" }, Host.Sounds.Skip(Host.Sounds.Count - 3));
		Assert.Equal(LayerMask.NameToLayer("EnemiesNotShootable"), far.gameObject.layer);
		Assert.Equal(new[] { "Spark(Clone)", "Smoke(Clone)", "Smoke2(Clone)", "Smoke3(Clone)" }, Spawned().Skip(1));
		Assert.True(ps.animObj.animation.IsPlaying("top_pistol_fire"));
		Run(2);
		Assert.True(Quaternion.Angle(follow, cam.transform.rotation) < 0.01f);
		var near = Level.Guard(new Vector3(0, 1, 2), 0, null);
		// Releasing and re-pressing Fire2 starts aiming again, now with the near guard in range.
		Input.Set("Fire2", 0);
		Run(0.1f);
		Input.Set("Fire2", 1);
		Run(0.1f);
		Assert.Equal(new[] { "pistol_cock", "player_freeze", "freeze" }, Host.Sounds.Skip(Host.Sounds.Count - 3));
		Assert.Equal(near.freezeMat, near.GetComponentInChildren<SkinnedMeshRenderer>().material);
		Assert.Equal("SmokeBurst(Clone)", Spawned().Last());
	}

	/// <summary>How far a guard walking toward the still player, holding the weapon after so many Fire3 presses, is when it says "huh".</summary>
	float NoticeDistance(int presses)
	{
		Host.Reset();
		var ps = Scene();
		for (int i = 0; i < presses; i++) Press("Fire3");
		Run(0.6f);
		// The guard starts at x = -14 and walks toward a node at x = 6, passing the player at the
		// origin.
		var guard = Level.Guard(new Vector3(-14, 1, 0), 90, Level.Node(new Vector3(6, 1, 0), 90, 0));
		// Stepping stops after at most 1000 steps of 0.02 s, which is 20 s.
		for (int i = 0; i < 1000 && !Host.Sounds.Contains("huh"); i++) Host.Step(0.02f);
		return Vector3.Distance(guard.transform.position, ps.transform.position);
	}

	static string[] Spawned()
	{
		// Only untagged clones are listed, so tagged ones such as the Sightable FearPoint are left
		// out.
		return GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.name).Where(n => n.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void NagantShotLeavesFearPointFacingShooter()
	{
		var ps = Scene();
		Level.Block("Wall", new Vector3(0, 2, 5), new Vector3(10, 4, 1));
		Press("Fire3"); Press("Fire3");
		Input.Set("Fire2", 1);
		Host.Step(0.02f);
		Assert.Equal("nagant_cock", Host.Sounds.Last());
		Press("Fire1");
		var fear = GameObject.FindGameObjectsWithTag("Sightable").Single(g => g.name == "FearPoint(Clone)");
		// The wall's front face is at z = 4.5, and the fear point lies at player height on the
		// shot line, short of that face.
		Assert.True(Vector3.Distance(new Vector3(0, 0.75f, 3.5f), fear.transform.position) < 0.01f);
		// Turned 180 degrees from the player's facing, so the point faces back toward the shooter.
		Assert.True(Quaternion.Angle(ps.transform.rotation * Quaternion.Euler(0, 180, 0), fear.transform.rotation) < 0.1f);
		Assert.Contains("hit_wall", Host.Sounds);
	}

	[Fact]
	public void SheetHidesStillPlayerAndMovingUndoesIt()
	{
		var ps = Scene();
		var sheet = (Weapon_Sheet)ps.myWeapons[3];
		var skin = ps.animObj.GetComponent<SkinnedMeshRenderer>();
		var look = skin.material;
		Press("Fire3"); Press("Fire3"); Press("Fire3");
		Run(0.4f);
		// At 0.4 s the sheet has not taken effect yet, so sight passes through unchanged.
		Assert.Equal(100, sheet.ModifySight(100));
		Run(0.2f);
		Assert.Equal(sheet.stealthMat, skin.material);
		Assert.Equal(2, sheet.ModifySight(100));
		Assert.True(ps.animObj.animation.IsPlaying("top_sheet_hide"));
		Input.Set("Horizontal", 1);
		Run(0.1f);
		Assert.Same(look, skin.material);
		Assert.Equal(100, sheet.ModifySight(100));
		Assert.True(ps.animObj.animation.IsPlaying("top_sheet_idle"));
		// With no weapon the guard notices at 9 to 10.1 units, but with the sheet only at 1 to
		// 1.5.
		Assert.InRange(NoticeDistance(0), 9, 10.1f);
		Assert.InRange(NoticeDistance(3), 1, 1.5f);
	}

	[Fact]
	public void BoxAndNoneAnimateAndSetSight()
	{
		var ps = Scene();
		var anim = ps.animObj.animation;
		Run(0.1f);
		Assert.True(anim.IsPlaying("idle"));
		Assert.DoesNotContain(anim.Cast<AnimationState>(), s => s.enabled && s.layer == 1);
		Press("Fire3"); Press("Fire3"); Press("Fire3"); Press("Fire3");
		Assert.IsType<Weapon_Box>(ps.myCurrentWeapon);
		// While the box is held, sight is made infinite.
		Assert.Equal(Mathf.Infinity, ps.myCurrentWeapon.ModifySight(100));
		Run(0.1f);
		Assert.True(anim.IsPlaying("top_box_hide"));
		Input.Set("Horizontal", 1);
		Run(0.1f);
		Assert.True(anim.IsPlaying("top_box_idle") && anim.IsPlaying("walking"));
		Assert.True(NoticeDistance(4) > NoticeDistance(0) + 3);
	}
}
