/*
 * Builds the example level in code: Build lays out three box colliders, the camera with its game
 * handler, the player, a pogo pickup, two patrol nodes and a guard, each made by its own helper.
 * Make leaves each object inactive, so scripts on it and its children wait until the root is
 * activated after their fields are set. Objects never activated (those from Prefab, the ragdoll
 * and the fear point) are templates for copies.
 */
using UnityEngine;

/// <summary>
/// Builds the scene in code, as a scene file would: each object is made inactive, its fields set as an
/// inspector would set them, then activated. Clips have names and lengths; textures and materials are blank.
/// </summary>
public static class Level
{
	/// <summary>
	/// One bit per layer: Default is bit 0, and Unstreamable is the bit of the layer so named in
	/// the tag manager file.
	/// </summary>
	public static int Default = 1, Unstreamable = 1 << LayerMask.NameToLayer("Unstreamable");

	public static GameObject Make(string name, Vector3 position, GameObject parent = null)
	{
		var go = new GameObject(name);
		go.active = false;
		go.transform.position = position;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	public static AudioClip Clip(string name) { return new AudioClip(name, 0.5f); }
	public static Texture2D Tex(string name) { return new Texture2D(name); }
	public static Material Mat(string name) { return new Material(Shader.Find(name)); }

	/// <summary>A prefab: kept inactive, copied by Instantiate.</summary>
	public static GameObject Prefab(string name)
	{
		var go = Make(name, Vector3.zero);
		Add<MeshRenderer>(go).material = Mat(name);
		return go;
	}

	public static GameObject Block(string name, Vector3 center, Vector3 size, int layer = 0)
	{
		var go = Make(name, center);
		// The default layer 0 puts blocks in the Default mask bit. The collider spans size around
		// center: Floor, at y -0.5 with height 1, has its top at y 0.
		go.layer = layer;
		Add<BoxCollider>(go).size = size;
		go.active = true;
		return go;
	}

	public static Animation Anims(GameObject go, float length, params string[] names)
	{
		var anim = Add<Animation>(go);
		foreach (string n in names) anim.AddClip(new AnimationClip(n, length), n);
		// Set after AddClip so every state loops; Guard sets three clips back to Once.
		anim.wrapMode = WrapMode.Loop;
		return anim;
	}

	public static MGSCamera Camera(Vector3 position, CameraShift shift = null)
	{
		var go = Make("Main Camera", position);
		// Player finds this camera through Camera.main by this tag, so Camera must run before
		// Player.
		go.tag = "MainCamera";
		Add<Camera>(go);
		var cam = Add<MGSCamera>(go);
		cam.myAudioSource = Add<AudioSource>(go);
		cam.music = Add<AudioSource>(go);
		cam.music.clip = Clip("music");
		cam.myText = Add<TextMesh>(go);
		Add<DepthOfFieldEffect>(go);
		cam.desiredText = "";
		cam.myCameraShift = shift;
		cam.defaultDistance = cam.distance = 10;
		cam.thunderDuration = 0.2f;
		cam.ScreenEdges = Tex("edges");
		cam.FlashTexture = Tex("flash");
		cam.FadeTexture = Tex("fade");
		go.active = true;
		// GameHandler.Start reads musicVolume from Camera.main's MGSCamera, so the camera is made
		// first.
		var handler = Make("GameHandler", Vector3.zero);
		handler.tag = "GameHandler";
		Add<GameHandler>(handler);
		handler.active = true;
		return cam;
	}

	public static PlayerScript Player(Vector3 position)
	{
		var go = Make("Player", position);
		go.tag = "Sightable";
		go.layer = LayerMask.NameToLayer("Player");
		var ps = Add<PlayerScript>(go);
		UnityEngine.Camera.main.GetComponent<MGSCamera>().player = go.transform;
		Add<Rigidbody>(go).useGravity = false;
		Add<BoxCollider>(go).size = new Vector3(0.3f, 1.5f, 0.3f);
		Add<AudioSource>(go);
		Add<LineRenderer>(go);
		Add<SightTarget>(go).raiseAlert = true;
		// A child marked active, it wakes with the player; all its clips are 16 seconds long.
		var model = Make("PlayerAnim", position, go);
		model.active = true;
		Anims(model, 16, "pogo_jump", "jumping", "reeling", "punch_reeling", "falling", "top_rifle_aim", "top_rifle_walk",
			"top_rifle_idle", "grapple_arm", "top_rifle_fire", "top_pistol_aim", "top_pistol_idle", "top_pistol_walk",
			"top_pistol_fire", "top_sheet_idle", "top_sheet_hide", "top_box_idle", "top_box_hide", "sidle", "knock",
			"side_look", "idle", "walking", "aim_walking", "ending_shoot", "ending_shoot_2");
		Add<SkinnedMeshRenderer>(model).material = Mat("player");
		Add<StepHackInjector>(go).target = model;
		// Spine sits under the model, Shoulder and Neck under Spine, and Gun1 and Gun2 under
		// Shoulder; StitchParts puts held models on Gun1.
		ps.mySpine = Bone("Spine", model);
		ps.myShoulder = Bone("Shoulder", ps.mySpine.gameObject);
		ps.myNeck = Bone("Neck", ps.mySpine.gameObject);
		ps.myGun1 = Bone("Gun1", ps.myShoulder.gameObject);
		ps.myGun2 = Bone("Gun2", ps.myShoulder.gameObject);
		Add<StitchParts>(model).weaponBone = ps.myGun1;
		var feet = Make("Feet", position, go);
		feet.active = true;
		// Feet.playStep plays on its own object's AudioSource.
		Add<AudioSource>(feet);
		var f = Add<Feet>(feet);
		f.step1 = Clip("step1");
		f.step2 = Clip("step2");
		ps.myFootDust = Emitter("FootDust", go);
		ps.myShotDust = Emitter("ShotDust", go);
		// With no parent, the hook head moves apart from the player, so GameHandler reactivates it
		// separately on respawn.
		ps.hookHead = Make("HookHead", position);
		Add<GrappleScript>(ps.hookHead);
		ps.hookHead.active = true;
		// Never activated, the ragdoll is a template; its Hips, a body with a 0.3 sphere, is
		// marked active so it runs once a copy's root is active.
		var ragdoll = Make("Ragdoll", Vector3.zero);
		var hips = Make("Hips", Vector3.zero, ragdoll);
		hips.active = true;
		Add<Rigidbody>(hips);
		Add<SphereCollider>(hips).radius = 0.3f;
		ps.ragdollPrefab = ragdoll;
		ps.pogoModel = Prefab("PogoModel");
		ps.pigModel = Prefab("PigModel");

		ps.speed = 5; ps.jumpSpeed = 8; ps.gravity = 20; ps.maxFallSpeed = 20;
		ps.minimumWalkSpeed = 0.1f; ps.minimumRunSpeed = 4; ps.damping = 10;
		ps.camForwardVector = Vector3.forward; ps.groundVector = Vector3.up; ps.rightVector = Vector3.right;
		// Together with the three vectors above, this sets the player's movement plane, facing +x;
		// SetCheckPoint saves these for respawn.
		ps.groundRotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
		ps.grappleTime = 0.5f; ps.grappleReturnTime = 0.3f; ps.grappleLength = 8;
		// mask sees the Default layer only; movementObstacles adds Unstreamable, which
		// movementRotatorObstacles leaves out.
		ps.mask = Default; ps.unstreamable_mask = Unstreamable;
		ps.movementObstacles = Default | Unstreamable; ps.movementRotatorObstacles = Default;
		ps.isAlive = true; ps.drawGUI = true; ps.blinkDuration = 0.25f;
		ps.landSound = Clip("land"); ps.bounceSound = Clip("bounce");
		ps.dieSound = Clip("die"); ps.dieExplosionSound = Clip("die_explosion");
		ps.grappleStartSound = Clip("grapple_start"); ps.grappleAttachSound = Clip("grapple_attach");
		ps.grappleDetachSound = Clip("grapple_detach"); ps.grappleReelSound = Clip("grapple_reel");
		ps.reelTime = 0.2f;
		// Indexes 1, 2 and 3 are cast below to Pistol, Nagant and Sheet, so the order must hold.
		ps.myWeapons = new MGSWeapon[] { Weapon<Weapon_None>(ps, "None"), Weapon<Weapon_Pistol>(ps, "Pistol"),
			Weapon<Weapon_Nagant>(ps, "Nagant"), Weapon<Weapon_Sheet>(ps, "Sheet"), Weapon<Weapon_Box>(ps, "Box") };
		// Weapon gave None a NoneModel prefab; with null here, EquipWeapon shows no model for it.
		ps.myWeapons[0].myModelPefab = null;
		var pistol = (Weapon_Pistol)ps.myWeapons[1];
		pistol.myMuzzle = Emitter("Muzzle", pistol.gameObject);
		pistol.myMuzzleBone = ps.myGun1;
		pistol.fireSound = Clip("pistol_fire"); pistol.cockSound = Clip("pistol_cock"); pistol.freezeSound = Clip("freeze");
		pistol.hitWall = Clip("hit_wall"); pistol.hitBody = Clip("hit_body"); pistol.snakeFreezeSound = Clip("player_freeze");
		pistol.sparkPrefab = Prefab("Spark"); pistol.smokePrefab = Prefab("Smoke");
		pistol.smoke2Prefab = Prefab("Smoke2"); pistol.smoke3Prefab = Prefab("Smoke3");
		var nagant = (Weapon_Nagant)ps.myWeapons[2];
		nagant.myMuzzle = Emitter("Muzzle", nagant.gameObject);
		nagant.fireSound = Clip("nagant_fire"); nagant.cockSound = Clip("nagant_cock"); nagant.hitWall = Clip("hit_wall"); nagant.hitBody = Clip("hit_body");
		// Never activated, the fear point is a template kept in fearPointPrefab; its notice range
		// of 400 is compared with a squared distance, so it reaches 20 units.
		var fear = Make("FearPoint", Vector3.zero);
		fear.tag = "Sightable";
		var scare = Add<SightTarget>(fear);
		scare.scare = true;
		scare.priority = 1;
		scare.myNoticeRange = 400;
		Add<TimedKill>(fear).dead_time = 5;
		nagant.fearPointPrefab = fear;
		((Weapon_Sheet)ps.myWeapons[3]).stealthMat = Mat("stealth");
		go.active = true;
		return ps;
	}

	static Transform Bone(string name, GameObject parent)
	{
		var bone = Make(name, parent.transform.position, parent);
		bone.active = true;
		return bone.transform;
	}

	static ParticleEmitter Emitter(string name, GameObject parent)
	{
		var go = Make(name, parent.transform.position, parent);
		go.active = true;
		return Add<ParticleEmitter>(go);
	}

	static MGSWeapon Weapon<T>(PlayerScript ps, string name) where T : MGSWeapon
	{
		// Each weapon is a child of the player; its mask adds the Enemies layer, where Guard puts
		// guards, to Default.
		var go = Make(name, ps.transform.position, ps.gameObject);
		go.active = true;
		Add<AudioSource>(go);
		var w = Add<T>(go);
		w.myPlayerScript = ps;
		w.myModelPefab = Prefab(name + "Model");
		w.mask = Default | 1 << LayerMask.NameToLayer("Enemies");
		w.myHUDIcon = Tex(name + "Icon");
		w.myCrossHair = Tex(name + "CrossHair");
		return w;
	}

	public static Pickup Pogo(Vector3 position)
	{
		var go = Make("Pogo", position);
		// A trigger, so it blocks nothing; Pickup's holds defaults to POGO.
		go.tag = "Enemy Soldiers";
		var c = Add<SphereCollider>(go);
		c.isTrigger = true;
		var p = Add<Pickup>(go);
		go.active = true;
		return p;
	}

	public static AINode Node(Vector3 position, float yaw, float delay, AINode.WalkType walk = AINode.WalkType.Walk)
	{
		var go = Make("Node", position);
		go.transform.rotation = Quaternion.Euler(0, yaw, 0);
		var n = Add<AINode>(go);
		n.delayBefore = delay;
		n.walkType = walk;
		go.active = true;
		return n;
	}

	public static SoldierAI Guard(Vector3 position, float yaw, AINode firstNode)
	{
		var go = Make("Guard", position);
		go.tag = "Enemy Soldiers";
		go.layer = LayerMask.NameToLayer("Enemies");
		go.transform.rotation = Quaternion.Euler(0, yaw, 0);
		var ai = Add<SoldierAI>(go);
		// Seeker hands its path to this object's AIFollow, which moves by this
		// CharacterController, so all three must share the object.
		Add<Seeker>(go);
		Add<AIFollow>(go);
		var cc = Add<CharacterController>(go);
		cc.radius = 0.4f;
		ai.voice = Add<AudioSource>(go);
		ai.currentNode = firstNode;
		ai.mask = Default;
		ai.maxYDifference = 4;
		ai.smokeBurst = Prefab("SmokeBurst");
		ai.freezeMat = Mat("frozen");
		ai.scaredSounds = new[] { Clip("scared") };
		ai.faintSounds = new[] { Clip("faint") };
		ai.huhSounds = new[] { Clip("huh") };
		ai.InvestigateHearSounds = new[] { Clip("investigate_hear") };
		ai.InvestigateSightSounds = new[] { Clip("investigate_sight") };
		ai.ImaginationSounds = new[] { Clip("imagination") };
		ai.SnoreSound = Clip("snore"); ai.AwakenSound = Clip("awaken"); ai.AlertChime = Clip("alert_chime");
		var model = Make("GuardModel", position, go);
		model.active = true;
		var anim = Anims(model, 1, "idle", "walk", "faint", "sleep", "wake", "scared_jump", "scared");
		// These play once and stop; every guard clip is 1 second long.
		anim["faint"].wrapMode = anim["wake"].wrapMode = anim["scared_jump"].wrapMode = WrapMode.Once;
		// The Animation is on the model child, so GuardAnimation on the guard is given it by hand.
		Add<GuardAnimation>(go).animatingObject = anim;
		Add<SkinnedMeshRenderer>(model).material = Mat("guard");
		Add<StitchParts>(model);
		var feet = Make("Feet", position, go);
		feet.active = true;
		Add<AudioSource>(feet);
		Add<Feet>(feet);
		ai.sleepEmitter = Emitter("Sleep", go);
		// 1.5 units above the guard; its Bubble child renders the question or exclamation
		// material.
		var emote = Make("Emote", position + Vector3.up * 1.5f, go);
		emote.active = true;
		ai.emote = Add<animateEmote>(emote);
		var bubble = Make("Bubble", emote.transform.position, emote);
		bubble.active = true;
		Add<MeshRenderer>(bubble);
		ai.emote.renderObject = bubble.transform;
		ai.emote.questionMat = Mat("question");
		ai.emote.exclamMat = Mat("exclamation");
		var ear = Make("Ear", position, go);
		// The ear passes each sound it hears to the guard, its myTarget.
		ear.tag = "Hearing";
		ear.active = true;
		Add<Ear>(ear).myTarget = ai;
		go.active = true;
		return ai;
	}

	/// <summary>The example's level: a floor, a ledge to grapple, a wall, the pogo, and a guard patrolling two nodes.</summary>
	public static void Build(out PlayerScript player, out MGSCamera cam, out SoldierAI guard)
	{
		// Floor: top at y 0, x -30 to 30. Ledge: x 6 to 10, top at y 7. Wall: x 14 to 15, y 0 to
		// 10.
		Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 4));
		Block("Ledge", new Vector3(8, 6.5f, 0), new Vector3(4, 1, 4));
		Block("Wall", new Vector3(14.5f, 5, 0), new Vector3(1, 10, 4));
		cam = Camera(new Vector3(0, 1, -10));
		player = Player(new Vector3(0, 2, 0));
		Pogo(new Vector3(-3.5f, 4.3f, 0));
		// The nodes are five units apart, each waiting 5 seconds facing +x; linked both ways they
		// loop, and the guard starts between them with a as its current node.
		AINode a = Node(new Vector3(-14, 1, 0), 90, 5), b = Node(new Vector3(-9, 1, 0), 90, 5);
		a.nextNode = b;
		b.nextNode = a;
		guard = Guard(new Vector3(-12, 1, 0), 90, a);
	}
}
