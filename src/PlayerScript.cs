/*
 * Drives a player character that moves in one plane: FixedUpdate turns horizontal input and
 * gravity into a rigidbody step along rightVector and groundVector. OnCollisionStay then sorts the
 * contacts into floor, ceiling or wall, and sets grounded, the up direction and pogo bounces.
 * Update runs the grapple state machine (extend, pull, return), switches the plane at tagged
 * rotator objects, and handles weapon switching, aiming and animation choice. LateUpdate pulls the
 * body back onto the plane through axisStartPosition and turns the bones and model; OnGUI draws
 * the blinking weapon HUD. Awake must run first to wire the camera, hook, animations and first
 * weapon.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour 
{
    /// <summary>
    /// ragdollPrefab becomes the corpse in Die; its child Rigidbody takes the death impulse and
    /// becomes the camera target.
    /// </summary>
    public GameObject asPrefab, sparkPrefab, ragdollPrefab;

    /// <summary>
    /// While the hook is out, LateUpdate turns myShoulder and myNeck toward it; myGun2 is where the
    /// hook rests and where the grapple line starts.
    /// </summary>
    public Transform mySpine, myShoulder, myNeck, myGun1, myGun2;
    /// <summary>
    /// Aiming is recomputed every Update from Fire2 and the weapon's CanAim. lockUpDir is set by a
    /// ceiling contact and drops straight-up vertical motion from the move step.
    /// </summary>
    public bool Aiming, lockUpDir;

    public GameObject pogoModel, pigModel;
    /// <summary>
    /// Found in children in Awake; a finished pogo bounce calls its EquipWeapon with null.
    /// </summary>
    public StitchParts part;
    
    public GameObject hookHead;
    public GrappleScript grapple;
    /// <summary>
    /// The declaration order is relied on by comparisons: RETURN &lt; NONE &lt; EXTEND &lt; PULL.
    /// So "&lt;= GRAPPLE_NONE" means the hook is idle or coming back, "&gt; GRAPPLE_NONE" means
    /// extending or pulling, and "&lt; GRAPPLE_PULL" means anything but pulling.
    /// </summary>
    public enum GrappleStates { GRAPPLE_RETURN, GRAPPLE_NONE, GRAPPLE_EXTEND, GRAPPLE_PULL };
    /// <summary>
    /// Both are fractions of grappleLength. Extension counts up from 0 to 1. Return starts at the
    /// hook's current distance over grappleLength and counts down to 0; a hook 6 units out with
    /// length 8 starts at 0.75.
    /// </summary>
    float grapple_progress = 0f, grapple_return_progress = 0f;
    
    public MGSCamera cameraObject;
    /// <summary>
    /// mask holds surfaces the hook attaches to, and unstreamable_mask holds surfaces that send it
    /// straight back. Update tests unstreamable_mask first, so it wins when both are hit.
    /// </summary>
    public LayerMask mask, unstreamable_mask;
    /// <summary>
    /// Every Linecast in the class writes into this one RaycastHit, so its contents are only
    /// meaningful right after the cast that filled it.
    /// </summary>
    RaycastHit hit;

    public ParticleEmitter myFootDust, myShotDust;
    public LineRenderer grappleLine;
    public Transform animObj;

    
    /// <summary>
    /// Fire3 cycles through these slots by index; EquipWeapon skips null entries.
    /// </summary>
    public MGSWeapon[] myWeapons;
    public MGSWeapon myCurrentWeapon;
    public int myCurrentWeaponIndex;

    public Pickup grappleTarget;

    //Variables for Calculations
    public Vector3 axisStartPosition;
    /// <summary>
    /// speed is the horizontal speed per second. gravity is subtracted from verticalMovement each
    /// second along groundVector. maxFallSpeed caps that vertical speed except while rising or
    /// riding the pogo.
    /// </summary>
    public float speed, jumpSpeed, gravity, maxFallSpeed;
    public float minimumRunSpeed, minimumWalkSpeed;        
    /// <summary>
    /// camForwardVector is the axis the player may not move along; LateUpdate removes any drift
    /// along it relative to axisStartPosition.
    /// </summary>
    public Vector3 camForwardVector;
    
    /// <summary>
    /// groundVector is the current "up", taken from floor contact normals or swapped at rotators;
    /// gravity pulls against it.
    /// </summary>
    public Vector3 groundVector;
    /// <summary>
    /// rightVector is the direction of travel, Cross(groundVector, camForwardVector), recomputed
    /// whenever up changes.
    /// </summary>
    public Vector3 rightVector;

    public bool grappleForward;

    /// <summary>
    /// horizontalMovement and verticalMovement are velocities per second along rightVector and
    /// groundVector. Their sum, moveDirection, is scaled by the step time for MovePosition.
    /// </summary>
    public Vector3 horizontalMovement;
    public Vector3 verticalMovement;
    public Vector3 moveDirection;
    public Quaternion groundRotation;
    /// <summary>
    /// A unit direction chosen from input, or zero. Airborne steps without input keep the last
    /// value, so the player keeps drifting in the air.
    /// </summary>
    public Vector3 desiredMoveDirection;

    public bool grounded;

    /// <summary>
    /// This is the Slerp rate in LateUpdate. With damping 10 and a 0.02 s frame, each frame closes
    /// 20% of the remaining angle.
    /// </summary>
    public float damping;
    
    /// <summary>
    /// The target rotation of the visible model: facing rightVector times _facingDirection, with
    /// groundVector as up.
    /// </summary>
    Quaternion _desiredAngle;

    /// <summary>
    /// grappleDir is fixed in StartGrapple as a unit vector. Update uses it both to place the
    /// extending hook and to pull the returning hook back along it.
    /// </summary>
    public Vector3 grappleDir;
    /// <summary>
    /// Extension takes grappleTime seconds to reach grappleLength. Return takes grappleReturnTime
    /// seconds for a full length, or proportionally less for a shorter one.
    /// </summary>
    public float grappleTime;
    public float grappleReturnTime;
    public float grappleLength;
    public float grappleStart;
    public GrappleStates grappleState = GrappleStates.GRAPPLE_NONE;
    /// <summary>
    /// While POGO is held, floor contacts launch a bounce instead of re-orienting, and grappling is
    /// refused.
    /// </summary>
    public Hold held = Hold.NONE;

    /// <summary>
    /// Always +1 or -1; it multiplies rightVector to give the facing and probe direction.
    /// </summary>
    float _facingDirection = 1f;

    public AudioSource mySound;

    /// <summary>
    /// This is in degrees. A contact whose normal lies within this angle of groundVector is floor,
    /// one within it of -groundVector is ceiling, and anything else is wall.
    /// </summary>
    public float SlopeAngle = 30;

    public AudioClip spawnSound, letsGo;
    public AudioClip bounceSound, killSound, checkpointSound, landSound, dieSound, dieExplosionSound;

    public bool isAlive;

    /// <summary>
    /// A landing within one second of this time makes no sound or dust, so the first touchdown
    /// after spawning is silent.
    /// </summary>
    public float SpawnTime;
    public bool wasGrounded;

    public LayerMask movementObstacles;
    public LayerMask movementRotatorObstacles;

    /// <summary>
    /// The first floor contact while holding the pogo sets doPogo. pogoDir is that contact's
    /// normal, and pogoJumpHeight is the launch speed projected onto up and right.
    /// </summary>
    public bool doPogo;
    public Vector3 pogoDir;
    public float pogoJumpHeight;

    /// <summary>
    /// Extra reach added to the per-step travel when probing for walls ahead.
    /// </summary>
    float checkDirDistance = 0.1f;

    /// <summary>
    /// Holds the previous frame's Aiming so StartAim runs only on the frame aiming begins.
    /// </summary>
    bool _WasAiming = false;

    /// <summary>
    /// The isAlive guard makes every effect here happen once per life. The grapple, rotator and
    /// camera shift are cleared, music is muted and thunder is scheduled. A ragdoll spawns 0.8
    /// below along groundVector and is thrown away from killerPos, the camera follows it, a respawn
    /// is set 3 seconds out, and the hook and player objects are deactivated, which stops their
    /// updates.
    /// </summary>
    public void Die(Vector3 killerPos)
    {
        if (isAlive)
        {
            myRotatorObject = null;
            grappleState = GrappleStates.GRAPPLE_NONE;
            cameraObject.myCameraShift = null;
            isAlive = false;
            cameraObject.musicVolume = 0f;
            cameraObject.thunderTime = Time.time + cameraObject.thunderDuration;
            
            cameraObject.audio.PlayOneShot(dieSound, 1f);
            cameraObject.audio.PlayOneShot(dieExplosionSound, 1f);
            GameObject corpse = Instantiate(ragdollPrefab, transform.position - groundVector * 0.8f, transform.rotation) as GameObject;
            corpse.GetComponentInChildren<Rigidbody>().AddExplosionForce(1000, killerPos, 5);
            // When killerPos equals the player position, as with the R key, the direction is zero
            // and the velocity is zero, so only the explosion force moves the corpse.
            corpse.GetComponentInChildren<Rigidbody>().velocity = (transform.position - killerPos).normalized * 100;
            cameraObject.ChangePlayer(corpse.GetComponentInChildren<Rigidbody>().transform);
            GameHandler.respawnTime = Time.time + 3;
            hookHead.SetActiveRecursively(false);
            gameObject.SetActiveRecursively(false);
        }
        
    }
    /// <summary>
    /// This wires the shared objects: GameHandler.player, the hook's player back-reference and the
    /// camera target. It records the spawn position as the plane anchor and the first checkpoint.
    /// SetupAnims must come before EquipWeapon, because EquipWeapon stops animation layers.
    /// BlinkCount is reset after EquipWeapon sets it to 8, so the HUD does not blink at spawn.
    /// </summary>
    public void Awake()
    {
        SpawnTime = Time.time;
        part = GetComponentInChildren<StitchParts>();
        
        GameHandler.player = this;
        axisStartPosition = transform.position;
        grapple = hookHead.GetComponent<GrappleScript>();
        grappleLine = GetComponent<LineRenderer>();
        grapple.player = this;
        hookHead.transform.position = transform.position;
        lastTime = Time.realtimeSinceStartup;

        animObj = transform.Find("PlayerAnim");
        cameraObject = Camera.main.GetComponent<MGSCamera>();
        cameraObject.ChangePlayer(transform);
        mySound = GetComponent<AudioSource>();
        SetupAnims();
        _desiredAngle = transform.rotation;
        myCurrentWeaponIndex = 0;
        EquipWeapon(myCurrentWeaponIndex);
        BlinkCount = 0;
        GameHandler.SetCheckPoint(transform.position, null);
    }
    /// <summary>
    /// Rewinds and stops every clip that is playing on the given layer; clips on other layers keep
    /// running. EquipWeapon clears layers 1 and 2 this way, and the end of a return and of a pogo
    /// bounce clear 2 and 10.
    /// </summary>
    public void StopLayer(int stoplayer)
    {
        foreach (AnimationState state in animObj.animation)
        {
            if (animObj.animation.IsPlaying(state.name) && state.layer == stoplayer)
            {
                animObj.animation.Rewind(state.name);
                animObj.animation.Stop(state.name);
            }
        }
    }
    /// <summary>
    /// Starts the HUD blink, then hides every non-null weapon and shows the chosen one. An index
    /// outside the array changes only the blink. A null slot leaves all weapons hidden, while
    /// myCurrentWeapon keeps its old reference.
    /// </summary>
    public void EquipWeapon(int index)
    {
        // OnGUI counts BlinkCount down once per blinkDuration and shows the icon on even counts.
        // Starting at 8 gives four hidden intervals and ends visible after 8 × blinkDuration.
        BlinkCount = 8;
        NextBlinkToggle = Time.realtimeSinceStartup + blinkDuration;
        if (index >= myWeapons.Length || index < 0)
            return;
        foreach (MGSWeapon i in myWeapons)
        {
            if (i != null) 
            i.Hide();
        }
        if (myWeapons[index] != null)
        {
            myCurrentWeapon = myWeapons[index];
            myCurrentWeapon.Equip();
            myCurrentWeapon.Show();
            // Clears the previous weapon's upper-body pose (layer 1) and fire or grapple-arm clip
            // (layer 2), so it does not linger on the new weapon.
            StopLayer(1);
            StopLayer(2);
            
        }
    }

    /// <summary>
    /// Assigns each clip a layer: -1 is the whole body, 1 is upper-body weapon poses, 2 is one-shot
    /// fire and the grapple arm, and 10 is the pogo. In Unity's legacy Animation, higher layers
    /// take priority over lower ones. Most clips play at 15× speed; walking, knock and the ending
    /// shots play faster.
    /// </summary>
    public void SetupAnims()
    {
        print("Setting up player animations");
        animObj.animation.wrapMode = WrapMode.Loop;
        animObj.animation["pogo_jump"].layer = 10; animObj.animation["pogo_jump"].speed = 15f;
        animObj.animation["jumping"].layer = -1; animObj.animation["jumping"].speed = 15f;
        animObj.animation["reeling"].layer = -1; animObj.animation["reeling"].speed = 15f;
        animObj.animation["punch_reeling"].layer = -1; animObj.animation["punch_reeling"].speed = 15f;

        animObj.animation["falling"].layer = -1; animObj.animation["falling"].speed = 15f;

        animObj.animation["top_rifle_aim"].layer = 1; animObj.animation["top_rifle_aim"].speed = 15f;
        animObj.animation["top_rifle_walk"].layer = 1; animObj.animation["top_rifle_walk"].speed = 15f;
        animObj.animation["top_rifle_idle"].layer = 1; animObj.animation["top_rifle_idle"].speed = 15f;
        animObj.animation["grapple_arm"].layer = 2; animObj.animation["grapple_arm"].speed = 15f;
        animObj.animation["top_rifle_fire"].layer = 2; animObj.animation["top_rifle_fire"].speed = 15f;
        animObj.animation["top_rifle_fire"].wrapMode = WrapMode.Once;

        animObj.animation["top_pistol_aim"].layer = 1; animObj.animation["top_pistol_aim"].speed = 15f;
        animObj.animation["top_pistol_idle"].layer = 1; animObj.animation["top_pistol_idle"].speed = 15f;
        animObj.animation["top_pistol_walk"].layer = 1; animObj.animation["top_pistol_walk"].speed = 15f;
        animObj.animation["top_pistol_fire"].layer = 2; animObj.animation["top_pistol_fire"].wrapMode = WrapMode.Once; animObj.animation["top_pistol_fire"].speed = 15f;

        animObj.animation["top_sheet_idle"].layer = 1; animObj.animation["top_sheet_idle"].speed = 15f;
        animObj.animation["top_sheet_hide"].layer = 1; animObj.animation["top_sheet_hide"].speed = 15f;
        animObj.animation["top_sheet_hide"].wrapMode = WrapMode.ClampForever;

        animObj.animation["top_box_idle"].layer = 1; animObj.animation["top_box_idle"].speed = 15f;
        animObj.animation["top_box_hide"].layer = 1; animObj.animation["top_box_hide"].speed = 15f;

        animObj.animation["sidle"].layer = -1; animObj.animation["sidle"].speed = 15f;
        animObj.animation["knock"].layer = 1; animObj.animation["knock"].speed = 60f;
        animObj.animation["knock"].wrapMode = WrapMode.Once;

        animObj.animation["side_look"].layer = -1; animObj.animation["side_look"].speed = 15f;

        animObj.animation["idle"].layer = -1; animObj.animation["idle"].speed = 15f;
        animObj.animation["walking"].layer = -1; animObj.animation["walking"].speed = 30f;
        animObj.animation["aim_walking"].layer = -1; animObj.animation["aim_walking"].speed = 15f;

        animObj.animation["ending_shoot"].layer = -1; animObj.animation["ending_shoot"].speed = 60f;
        animObj.animation["ending_shoot"].wrapMode = WrapMode.ClampForever;
        animObj.animation["ending_shoot_2"].layer = -1; animObj.animation["ending_shoot_2"].speed = 60f;
        animObj.animation["ending_shoot_2"].wrapMode = WrapMode.ClampForever;

        // A single AnimationEvent, changed between calls, adds "FootStepHack" calls at times 1 and
        // 9 on both walk clips with the parameters step1 and step2. DontRequireReceiver avoids an
        // error when nothing handles the message.
        AnimationEvent moveEvent = new AnimationEvent();
        moveEvent.stringParameter = "step1";
        moveEvent.messageOptions = SendMessageOptions.DontRequireReceiver;

        moveEvent.functionName = "FootStepHack";
        moveEvent.time = 1;
        animObj.animation["walking"].clip.AddEvent(moveEvent);
        animObj.animation["aim_walking"].clip.AddEvent(moveEvent);

        moveEvent.time = 9;
        moveEvent.stringParameter = "step2";
        animObj.animation["walking"].clip.AddEvent(moveEvent);
        animObj.animation["aim_walking"].clip.AddEvent(moveEvent);

        // Nothing plays until Update crossfades in a clip.
        animObj.animation.Stop();
    }
    /// <summary>
    /// Runs after each physics step for every contact, and reads the frame state that FixedUpdate
    /// has just reset. Any touch during a pull ends the grapple. Otherwise each contact point is
    /// sorted by its normal into floor, ceiling or wall. The results set grounded, groundVector and
    /// the rotations, snap the body to the surface, and launch pogo bounces.
    /// </summary>
    public void OnCollisionStay(Collision collisionInfo)
    {
        // Any collision while reeling detaches. EndGrapple adds the upward jump for a diagonal
        // grapple, and the hook starts returning from its current distance.
        if (grappleState == GrappleStates.GRAPPLE_PULL)
        {
            mySound.clip = grappleDetachSound;
            mySound.Play();
            EndGrapple();
            grapple_return_progress = Vector3.Distance(hookHead.transform.position, transform.position) / grappleLength;
            grappleState = GrappleStates.GRAPPLE_RETURN;
            return;
        }
        // Floor contacts count only if a line from the body center to the contact point hits
        // movementObstacles. Contacts with other layers are ignored.
        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            if (Vector3.Angle(contact.normal, groundVector) <= SlopeAngle)
            {
                if (Physics.Linecast(transform.position, contact.point, out hit, movementObstacles))
                {
                    if (held != Hold.POGO)
                    {
                        // Unless pogoing, the floor normal becomes the new up, and the direction
                        // of travel and both rotations are rebuilt from it. This is how the player
                        // follows slopes within SlopeAngle.
                        groundVector = contact.normal;
                        rightVector = Vector3.Cross(groundVector, camForwardVector);
                        _desiredAngle = Quaternion.LookRotation(rightVector*_facingDirection, groundVector);
                        groundRotation = Quaternion.LookRotation(rightVector, groundVector);
                    }
                    // Only the first floor contact of a pogo step is stored; doPogo stays latched
                    // until the bounce below uses it.
                    if (held == Hold.POGO && !doPogo)
                    {
                        doPogo = true;
                        pogoDir = contact.normal;
                        pogoJumpHeight = 25;
                    }

                    verticalMovement = Vector3.zero;
                    grounded = true;
                    
                    // Snaps the body to 0.75 above the floor when it is within 0.9 below. This
                    // applies only if the floor's normal matches up, and Unity's Vector3 ==
                    // compares within a small tolerance rather than exactly.
                    if (Physics.Linecast(transform.position, transform.position - groundVector*0.9f, out hit, movementObstacles))
                    {
                        if (hit.normal == groundVector)
                        {
                            transform.position = hit.point + groundVector * 1.5f / 2;
                        }
                    }
                }

            }
            else if (Vector3.Angle(contact.normal, -groundVector) <= SlopeAngle)
            {
                // Ceiling contact: lockUpDir suppresses a straight-up move. The body is snapped to
                // 0.8 below the ceiling when it is within 0.85.
                lockUpDir = true;
                if (Physics.Linecast(transform.position, transform.position + groundVector * 1.7f/2, out hit, movementObstacles))
                {
                    if (hit.normal == -groundVector)
                    {
                        transform.position = hit.point - groundVector * 1.6f/2;
                    }
                }
            }
            else
            {
                // Wall contact: horizontal motion stops only when the line from the contact back
                // to the center hits that same collider.
                Debug.DrawLine(transform.position, contact.point);
                if (Physics.Linecast(contact.point, transform.position, out hit, movementObstacles) && hit.collider == contact.otherCollider)
                {
                    desiredMoveDirection = Vector3.zero;
                    horizontalMovement = Vector3.zero;
                }
            }
        }
        // On the step grounded turns true, the landing sound and dust play, unless within a second
        // of spawning, and the idle pose is faded in.
        if (grounded && !wasGrounded)
        {
            if (Time.time >= SpawnTime + 1f)
            {
                mySound.clip = landSound;
                mySound.Play();
                myFootDust.Emit();
            }
            animObj.animation.CrossFade("idle", 0.1f);
        }
        if (grounded)
        {
            if (doPogo)
            {
                // The launch splits pogoDir × 25 onto up and right. A normal equal to groundVector
                // gives 25 up and 0 sideways. The pogo is then dropped (held NONE, layer 10
                // stopped), and grounded is cleared so the next step rises.
                verticalMovement = Vector3.Project(pogoDir * pogoJumpHeight, groundVector);
                horizontalMovement = Vector3.Project(pogoDir * pogoJumpHeight, rightVector);
                desiredMoveDirection = horizontalMovement;
                StopLayer(10);
                part.EquipWeapon(null);
                held = Hold.NONE;
                doPogo = false;
                grounded = false;
                mySound.clip = bounceSound;
                mySound.Play();
                
            }
            else
            {
                verticalMovement = Vector3.zero;
            }
            
        }
    }
    /// <summary>
    /// Probes checkDir from three heights: the center and 0.7 above and below along groundVector.
    /// The first wall hit, one that is neither floor nor ceiling by SlopeAngle, pushes the body
    /// back by the overshoot, stops horizontal motion and returns true. With checkDir 0.3 long and
    /// a hit at 0.1, the body moves back 0.2. Floor or ceiling hits and empty casts fall through,
    /// giving false.
    /// </summary>
    public bool checkSide(Vector3 checkDir)
    {
        Vector3 track = Vector3.zero;

        if (Physics.Linecast(transform.position + track, transform.position + track + checkDir, out hit, movementObstacles))
            if (Vector3.Angle(hit.normal, groundVector) > SlopeAngle && Vector3.Angle(hit.normal, -groundVector) > SlopeAngle)
        {

            transform.position -= checkDir.normalized * (checkDir.magnitude - hit.distance);
            desiredMoveDirection = Vector3.zero;
            horizontalMovement = Vector3.zero;

            return true;
        }

        track = groundVector * 0.7f;
        if (Physics.Linecast(transform.position + track, transform.position + track + checkDir, out hit, movementObstacles))
            if (Vector3.Angle(hit.normal, groundVector) > SlopeAngle && Vector3.Angle(hit.normal, -groundVector) > SlopeAngle)
        {

            transform.position -= checkDir.normalized * (checkDir.magnitude - hit.distance);
            desiredMoveDirection = Vector3.zero;
            horizontalMovement = Vector3.zero;

            return true;
        }
        track = groundVector * -0.7f;
        if (Physics.Linecast(transform.position + track, transform.position + track + checkDir, out hit, movementObstacles))
            if (Vector3.Angle(hit.normal, groundVector) > SlopeAngle && Vector3.Angle(hit.normal, -groundVector) > SlopeAngle)
            {
                
                desiredMoveDirection = Vector3.zero;
                horizontalMovement = Vector3.zero;
                transform.position -= checkDir.normalized * (checkDir.magnitude - hit.distance);
                return true;
            }

        // No wall within reach at any of the three heights.
        return false;
    }

    /// <summary>
    /// Replaces normal movement while the hook pulls. The player moves at speed in the facing
    /// direction and, for a diagonal grapple, also at speed up, a 45° path. There is no gravity,
    /// and grounded stays false.
    /// </summary>
    public void GrappleReelUpdate()
    {
        horizontalMovement = desiredMoveDirection * speed;

        Vector3 right = Vector3.Cross(groundVector, camForwardVector);

        desiredMoveDirection = right.normalized * _facingDirection;
        
        if (desiredMoveDirection.magnitude > 0)
        {
            _desiredAngle = Quaternion.LookRotation(right * _facingDirection, groundVector);
        }
        if (desiredMoveDirection.magnitude > 1)
        {
            desiredMoveDirection = desiredMoveDirection.normalized;
            
        }

        horizontalMovement = desiredMoveDirection * speed;

        grounded = false;
        // A forward-only grapple (Down held at launch) pulls purely sideways.
        if (!grappleForward)
        {
            verticalMovement = speed * groundVector;
        }
        else
        {
            verticalMovement = Vector3.zero;
        }
        // An upward pull under a ceiling lock drops the vertical part.
        if (groundVector == verticalMovement.normalized && lockUpDir)
        {
            moveDirection = horizontalMovement;
        }
        else
        {
            moveDirection = horizontalMovement + verticalMovement;
        }
        rigidbody.MovePosition(rigidbody.position + moveDirection * Time.deltaTime);
    }
    /// <summary>
    /// Skipped during cutscenes; R kills the player on the spot. The rigidbody's own velocities are
    /// zeroed each step, so motion comes only from MovePosition. A pull hands the step to
    /// GrappleReelUpdate. Otherwise input sets the horizontal speed and gravity builds the vertical
    /// speed.
    /// </summary>
    public void FixedUpdate()
    {
        if (GameHandler.cutscene)
            return;
        
        if (Input.GetKey(KeyCode.R))
        {
            Die(transform.position);
            return;
        }

        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.inertiaTensor = Vector3.zero;

        if (grappleState == GrappleStates.GRAPPLE_PULL)
        {
            GrappleReelUpdate();
            return;
        }

        // This unconditional probe in the facing direction pushes the body out of any wall ahead
        // even without input.
        Vector3 right = Vector3.Cross(groundVector, camForwardVector);
        checkSide(right * _facingDirection * (checkDirDistance + speed * Time.deltaTime));
        Vector3 rightDir = right.normalized;
        
        

        if (cameraObject.myCameraShift && cameraObject.myCameraShift.lockPlayer)
        {
            print("LOCK");
            desiredMoveDirection = Vector3.zero;
        }
        else if (Input.GetAxis("Horizontal") > 0 && grappleState <= GrappleStates.GRAPPLE_NONE && !checkSide(rightDir * (checkDirDistance + speed * Time.deltaTime)))
        {
            // Input moves the player only when the hook is idle or returning and no wall blocks
            // that side. The facing flips with the input.
            desiredMoveDirection = rightDir;
            _facingDirection = 1;
        }
        else if (Input.GetAxis("Horizontal") < 0 && grappleState <= GrappleStates.GRAPPLE_NONE && !checkSide(rightDir * -(checkDirDistance + speed * Time.deltaTime)))
        {
            desiredMoveDirection = rightDir * -1;
            _facingDirection = -1;
        }
        else if (grounded)
        {
            // Grounded with no input stops at once; airborne keeps the last direction.
            desiredMoveDirection = Vector3.zero;
        }

        if (desiredMoveDirection.magnitude > 0)
        {
            _desiredAngle = Quaternion.LookRotation(right*_facingDirection, groundVector);
        }
        if (desiredMoveDirection.magnitude > 1)
        {
            desiredMoveDirection = desiredMoveDirection.normalized;
        }
        horizontalMovement = desiredMoveDirection * speed;


        // wasGrounded keeps the last result, and grounded is cleared so only the contacts
        // OnCollisionStay reports after this step set it again.
        wasGrounded = grounded;

        grounded = false;

        // With gravity 40 and a 0.02 s step, 0.8 is removed each step, so a fall from rest hits
        // maxFallSpeed 20 after 25 steps.
        verticalMovement -= gravity * Time.deltaTime * groundVector;

        
        // The cap applies only when not moving exactly up and not on the pogo, so jumps and pogo
        // launches keep their full speed.
        if (held != Hold.POGO)
        {
            if (verticalMovement.magnitude > maxFallSpeed && verticalMovement.normalized != groundVector.normalized)
            {
                verticalMovement = verticalMovement.normalized * maxFallSpeed;
            }
        }
        // An upward move under a ceiling keeps only the horizontal part; any other move clears the
        // lock.
        if (groundVector == verticalMovement.normalized && lockUpDir)
        {
            moveDirection = horizontalMovement;
        }
        else
        {
            lockUpDir = false;
            moveDirection = verticalMovement + horizontalMovement;
        }
        rigidbody.MovePosition(rigidbody.position + moveDirection * Time.deltaTime);

        
        

    }
    /// <summary>
    /// Clears the pull target; a diagonal grapple ends with an upward push of jumpSpeed.
    /// </summary>
    public void EndGrapple()
    {
        grappleTarget = null;
        // A forward grapple gives no jump.
        if (!grappleForward)
        {
            verticalMovement = groundVector * jumpSpeed;
        }
    }
    public float GetSpeed()
    {
        return horizontalMovement.magnitude;
    }

    public void OnDrawGizmos()
    {
    }
    /// <summary>
    /// Sets the hook to start extending from the player's position in the facing direction. Holding
    /// Down keeps it horizontal; otherwise up is added, so facing (1,0,0) with up (0,1,0)
    /// normalizes to (0.707,0.707,0). The muzzle flag is read in LateUpdate.
    /// </summary>
    public void StartGrapple()
    {
        grappleTarget = null;
        animObj.animation.CrossFade("grapple_arm", 0.1f);
        mySound.clip = grappleStartSound;
        mySound.Play();
        grappleStart = Time.time;
        grappleState = GrappleStates.GRAPPLE_EXTEND;
        grappleDir = rightVector * _facingDirection;
        hookHead.transform.position = transform.position;
        lastGrapplePos = transform.position;
        if (Input.GetAxis("Vertical") < 0)
        {
            grappleForward = true;
        }
        else
        {
            grappleForward = false;
            grappleDir += groundVector;
            
        }
        grappleDir = grappleDir.normalized;
        hookHead.transform.rotation = Quaternion.LookRotation(grappleDir, groundVector);
        myShotDust.transform.rotation = Quaternion.LookRotation(grappleDir, groundVector) * Quaternion.Euler(new Vector3(0f, 270f, 0f));
        _doMuzzle2 = true;
        
        Debug.DrawLine(transform.position, transform.position + rightVector * _facingDirection * 0.5f);
        // For a diagonal shot with an attachable surface and no unstreamable one within 1 unit
        // ahead, forceJump makes the extend step in this same Update attach at once.
        if (!grappleForward && !Physics.Linecast(transform.position, transform.position + rightVector * _facingDirection * 1f, out hit, unstreamable_mask) && Physics.Linecast(transform.position, transform.position + rightVector * _facingDirection * 1f, out hit, mask))
        {
            forceJump = true;
        }
        
    }
    /// <summary>
    /// Cleared at the end of every Update, so it only affects the Update in which StartGrapple set
    /// it.
    /// </summary>
    bool forceJump = false;
    bool _doMuzzle1, _doMuzzle2;

    /// <summary>
    /// nextReel is when the next reel sound plays during a pull; it is advanced by reelTime.
    /// </summary>
    float nextReel = 0;
    public float reelTime;
    /// <summary>
    /// The tagged object whose faces rotate the movement plane; null while none is found.
    /// </summary>
    public Transform myRotatorObject;
    /// <summary>
    /// The model's smoothed rotation, carried between frames in LateUpdate.
    /// </summary>
    Quaternion currentModelRotation;

    /// <summary>
    /// feet is looked up on the first footstep. _lastPlayedSound holds the last step parameter so
    /// one step plays once.
    /// </summary>
    Feet feet;
    string _lastPlayedSound;

    /// <summary>
    /// Skipped during cutscenes. Each frame it checks rotators, advances the grapple state machine,
    /// updates the line, handles weapon switching and aiming, and picks body animations by
    /// priority. The early returns in the animation section also skip the sight range update at the
    /// end.
    /// </summary>
    public void Update()
    {
        if (GameHandler.cutscene)
            return;

        // Rotator checks run unless pulling; a pull drops the current rotator.
        if (grappleState < GrappleStates.GRAPPLE_PULL)
        {
            if (myRotatorObject == null)
            {
                // Searching: a rotator is taken only if a tagged surface within 2 units along
                // camForwardVector faces the player.
                if (Physics.Linecast(transform.position, transform.position + camForwardVector * 2, out hit, movementObstacles))
                {
                    if (hit.transform.tag == "RotatorTag" && hit.normal == camForwardVector*-1)
                    {
                        myRotatorObject = hit.transform;
                    }
                }
            }
            else
            {
                // Anything within 1.5 units along camForwardVector ends this frame's check: a
                // tagged surface re-latches as the rotator, anything else clears it.
                bool going = true;
                if (Physics.Linecast(transform.position, transform.position + camForwardVector*1.5f, out hit, movementObstacles))
                {
                    if (hit.transform.tag == "RotatorTag")
                    {
                        myRotatorObject = hit.transform;
                    }
                    else
                    {
                        myRotatorObject = null;
                    }
                    going = false;
                }
                // With the path ahead clear, a line to the rotator's center against
                // movementRotatorObstacles finds which of its faces lies between.
                if (going && Physics.Linecast(transform.position, myRotatorObject.position, out hit, movementRotatorObstacles))
                {
                    bool reset = false;

                    // A hit not on the front face rotates the plane. A face matching up or down
                    // makes the old camForwardVector the new up; a face matching right or left
                    // makes it the new right. In both cases camForwardVector becomes the inverse
                    // hit normal. The motion vectors are rotated by the same quaternion, so speed
                    // carries over.
                    if (hit.normal != camForwardVector * -1)
                    {
                        if (hit.normal == groundVector)
                        {
                            Quaternion camRot = Quaternion.FromToRotation(groundVector, camForwardVector);
                            groundVector = camForwardVector;

                            verticalMovement = camRot * verticalMovement;
                            horizontalMovement = camRot * horizontalMovement;
                            desiredMoveDirection = camRot * desiredMoveDirection;
                            camForwardVector = hit.normal * -1;
                            reset = true;
                        }
                        else if (hit.normal == -groundVector)
                        {
                            Quaternion camRot = Quaternion.FromToRotation(groundVector, -camForwardVector);
                            groundVector = -camForwardVector;

                            verticalMovement = camRot * verticalMovement;
                            horizontalMovement = camRot * horizontalMovement;
                            desiredMoveDirection = camRot * desiredMoveDirection;
                            camForwardVector = hit.normal * -1;
                            reset = true;
                        }
                        if (hit.normal == rightVector)
                        {
                            Quaternion rightRot = Quaternion.FromToRotation(camForwardVector, hit.normal*-1);
                            verticalMovement = rightRot * verticalMovement;
                            horizontalMovement = rightRot * horizontalMovement;
                            desiredMoveDirection = rightRot * desiredMoveDirection;
                            rightVector = camForwardVector;
                            camForwardVector = hit.normal * -1;
                            reset = true;
                        }
                        else if (hit.normal == -rightVector)
                        {
                            Quaternion rightRot = Quaternion.FromToRotation(camForwardVector, hit.normal * -1);
                            verticalMovement = rightRot * verticalMovement;
                            horizontalMovement = rightRot * horizontalMovement;
                            desiredMoveDirection = rightRot * desiredMoveDirection;
                            rightVector = -camForwardVector;
                            camForwardVector = hit.normal * -1;
                            reset = true;
                        }
                        

                        // After a switch, a grapple that is extending returns, the body and model
                        // rotations are snapped, and the body is placed 0.55 off the hit face.
                        // axisStartPosition moves there too, so LateUpdate locks the new plane.
                        if (reset)
                        {
                            if (grappleState > GrappleStates.GRAPPLE_NONE)
                            {
                                grapple_return_progress = Vector3.Distance(hookHead.transform.position, transform.position) / grappleLength;
                                grappleState = GrappleStates.GRAPPLE_RETURN;
                            }
                            groundRotation = Quaternion.LookRotation(rightVector, groundVector);
                            transform.rotation = Quaternion.LookRotation(rightVector, groundVector);
                            transform.position = hit.point + hit.normal * 0.55f;
                            axisStartPosition = hit.point + hit.normal * 0.55f;
                            _desiredAngle = Quaternion.LookRotation(rightVector * _facingDirection, groundVector);
                        }
                    }
                }
                
            }

        }
        else
        {
            myRotatorObject = null;
        }




        // Frame time in real seconds, unaffected by Time.timeScale; lastTime starts in Awake.
        RTDeltaTime = (Time.realtimeSinceStartup - lastTime);
        lastTime = Time.realtimeSinceStartup;

        // Releasing Action, or an extension that reaches grappleTime without attaching, sends an
        // extending or pulling hook back. A released pull first ends with EndGrapple's jump.
        if (!Input.GetButton("Action") ||
            (Time.time >= grappleStart + grappleTime && grappleState == GrappleStates.GRAPPLE_EXTEND))
        {
            
            if (grappleState > GrappleStates.GRAPPLE_NONE)
            {
                if (grappleState == GrappleStates.GRAPPLE_PULL && !Input.GetButtonDown("Action"))
                {
                    EndGrapple();
                }
                grapple_return_progress = Vector3.Distance(hookHead.transform.position, transform.position) / grappleLength;
                grappleState = GrappleStates.GRAPPLE_RETURN;
                mySound.clip = grappleDetachSound;
                mySound.Play();
            }
            
        }
        if (grappleState == GrappleStates.GRAPPLE_PULL)
        {
            lockUpDir = false;
            // Reel sounds repeat every reelTime from the attach time set at 773; adding reelTime
            // keeps that schedule fixed.
            if (Time.time >= nextReel)
            {
                nextReel += reelTime;
                mySound.clip = grappleReelSound;
                mySound.Play();
            }
            // Arriving within 0.9 of the hook completes the pull: a target Pickup gets
            // PlayerTouch, and the hook returns.
            if (Vector3.Distance(transform.position, hookHead.transform.position) < 0.9f)
            {
                if (grappleTarget != null)
                {
                    grappleTarget.PlayerTouch(this);
                }
                EndGrapple();
                grapple_return_progress = Vector3.Distance(hookHead.transform.position, transform.position) / grappleLength;
                grappleState = GrappleStates.GRAPPLE_RETURN;
            }
        }

        // A new grapple can start while the old hook is still returning; StartGrapple resets the
        // hook to the player.
        if (Input.GetButtonDown("Action") && held != Hold.POGO && grappleState <= GrappleStates.GRAPPLE_NONE)
        {
            StartGrapple();
        }


        if (grappleState == GrappleStates.GRAPPLE_RETURN)
        {
            // With grappleLength 8, a start of 0.75 and grappleReturnTime 0.5, progress falls by
            // Δt/0.5 and reaches 0 after 0.375 s. The hook follows the player along grappleDir.
            grapple_return_progress -= Time.deltaTime / grappleReturnTime;
            grapple.transform.position = transform.position + grappleDir * grappleLength * grapple_return_progress;
            if (grapple_return_progress <= 0)
            {
                grappleState = GrappleStates.GRAPPLE_NONE;
                StopLayer(2);
            }

        }

        if (grappleState == GrappleStates.GRAPPLE_EXTEND)
        {
            // Clamped to 1. With grappleTime 0.25 and 0.1 s elapsed, progress is 0.4 and the hook
            // sits 0.4 × grappleLength out.
            grapple_progress = Mathf.Min(Time.time - grappleStart, grappleTime) / grappleTime;
            grapple.transform.position = transform.position + grappleDir * grappleLength * grapple_progress;

            
            // The sweep runs from last frame's hook position to this one, plus a 0.45 sphere at
            // the start, so a fast hook cannot skip thin colliders.
            Vector3 checkstart = lastGrapplePos;
            Vector3 checkend = grapple.transform.position;
            // An unstreamable surface wins and sends the hook back. An attachable one, or
            // forceJump, lifts the player 0.05 off the floor and begins the pull.
            if (Physics.Linecast(checkstart, checkend, out hit, unstreamable_mask) ||
                Physics.CheckSphere(checkstart, 0.45f, unstreamable_mask))
            {
                grapple_return_progress = Vector3.Distance(hookHead.transform.position, transform.position) / grappleLength;
                grappleState = GrappleStates.GRAPPLE_RETURN;
            }
            else if (Physics.Linecast(checkstart, checkend, out hit, mask) ||
                Physics.CheckSphere(checkstart, 0.45f, mask) || forceJump)
            {
                forceJump = false;
                transform.position += groundVector * 0.05f;
                grappleState = GrappleStates.GRAPPLE_PULL;
                // A line hit puts the hook 0.15 off the surface facing into it, and an "Enemy
                // Soldiers" collider supplies the Pickup target. A sphere-only hit leaves the hook
                // where it is and takes the first tagged collider in range.
                if (Physics.Linecast(checkstart, checkend, out hit, mask))
                {
                    if (hit.collider.gameObject.tag == "Enemy Soldiers")
                    {
                        
                        grappleTarget = hit.collider.gameObject.GetComponent<Pickup>();
                        print(grappleTarget);
                    }
                    hookHead.transform.position = hit.point + hit.normal * 0.15f;
                    hookHead.transform.rotation = Quaternion.LookRotation(-hit.normal);
                }
                else if (Physics.CheckSphere(checkstart, 0.45f, mask))
                {
                    Collider[] sphereHits = Physics.OverlapSphere(checkstart, 0.45f, mask);

                    foreach (Collider hits in sphereHits)
                    {
                        if (hits.gameObject.tag == "Enemy Soldiers")
                        {
                            grappleTarget = hits.gameObject.GetComponent<Pickup>();
                            print(grappleTarget);
                            break;
                        }
                    }
                }



                mySound.clip = grappleAttachSound;
                mySound.Play();
                nextReel = Time.time + reelTime;
            }
            else if (Physics.Linecast(transform.position, checkstart, out hit, mask))
            {
                StartGrapple();
            }
            // Stored as the start of the next frame's sweep.
            lastGrapplePos = grapple.transform.position;
        }

        forceJump = false;

        // An idle hook sits at myGun2 turned 270° about Y, and the line is hidden; otherwise the
        // line runs from the gun to the hook.
        if (grappleState == GrappleStates.GRAPPLE_NONE)
        {

            hookHead.transform.position = myGun2.transform.position;
            hookHead.transform.rotation = myGun2.transform.rotation * Quaternion.Euler(0f, 270f, 0f);
            grappleLine.enabled = false;
        }
        else
        {
            grappleLine.enabled = true;
            grappleLine.SetPosition(0, myGun2.transform.position);
            grappleLine.SetPosition(1, hookHead.transform.position);
        }



        // The slot index wraps: with 3 slots, 2 + 1 gives 0. This needs at least one slot, since
        // an integer modulo by zero throws.
        if (Input.GetButtonDown("Fire3"))
        {
            myCurrentWeaponIndex = (myCurrentWeaponIndex + 1) % myWeapons.Length;
            EquipWeapon(myCurrentWeaponIndex);
        }
        // Aiming needs Fire2, a weapon, and the weapon's consent. Fire1 while aiming fires, and
        // the shoot clip is rewound before Play so each shot restarts it.
        Aiming = Input.GetButton("Fire2") && myCurrentWeapon != null && myCurrentWeapon.CanAim();
        if (Aiming)
        {
            if (!_WasAiming)
            {
                myCurrentWeapon.StartAim();
            }
            animObj.animation.CrossFade(myCurrentWeapon.AimAnim(), 0.1f);
            if (Input.GetButtonDown("Fire1"))
            {
                myCurrentWeapon.Fire();
                animObj.animation.Rewind(myCurrentWeapon.ShootAnim());
                animObj.animation.Play(myCurrentWeapon.ShootAnim());
            }
        }
        _WasAiming = Aiming;

        // Body animation priority: pogo, then pulling (punch_reeling when a target is hooked),
        // then airborne, walking and idle.
        if (held == Hold.POGO)
        {
            animObj.animation.CrossFade("pogo_jump", 0.1f);
            return;
        }
        else if (grappleState == GrappleStates.GRAPPLE_PULL)
        {
            if (grappleTarget == null)
            {
                animObj.animation.CrossFade("reeling", 0.1f);
            }
            else
            {
                animObj.animation.CrossFade("punch_reeling", 0.1f);
            }
            return;
        }
        else
        {
            if (!grounded)
            {

                // Only motion exactly along up counts as jumping, so any fall or pogo arc off that
                // line shows falling.
                if (groundVector == verticalMovement.normalized)
                {
                    animObj.animation.CrossFade("jumping", 0.1f);
                }
                else
                {
                    animObj.animation.CrossFade("falling");
                }
                return;
            }
            else
            {
                // Above minimumWalkSpeed the walk clip plays. When not aiming, the weapon's own
                // walk or idle clip also plays on its upper layer, rewound when it was not already
                // playing so it starts from the first frame.
                float horiSpeed = horizontalMovement.magnitude;
                if (horiSpeed > minimumWalkSpeed)
                {
                    if (Aiming)
                    {
                        animObj.animation.CrossFade("aim_walking");
                    }
                    else
                    {
                        animObj.animation.CrossFade("walking");
                    }
                    if (myCurrentWeapon != null)
                        if (!Aiming && myCurrentWeapon.WalkAnim() != null)
                        {
                            if (!animObj.animation.IsPlaying(myCurrentWeapon.WalkAnim()))
                            {
                                animObj.animation.Rewind(myCurrentWeapon.WalkAnim());
                            }
                            animObj.animation.CrossFade(myCurrentWeapon.WalkAnim(), 0.2f);
                        }


                }
                else
                {
                    // Clearing this lets the first step after stopping play its sound again.
                    _lastPlayedSound = "";
                    animObj.animation.CrossFade("idle");

                    if (myCurrentWeapon != null)
                        if (!Aiming && myCurrentWeapon.IdleAnim() != null)
                        {
                            if (!animObj.animation.IsPlaying(myCurrentWeapon.IdleAnim()))
                            {
                                animObj.animation.Rewind(myCurrentWeapon.IdleAnim());
                            }
                            animObj.animation.CrossFade(myCurrentWeapon.IdleAnim(), 0.2f);
                        }

                }
            }
        }
        // Reached only when grounded and neither pogoing nor pulling; the weapon scales a base
        // notice range of 100.
        if (myCurrentWeapon != null)
        {
            GetComponent<SightTarget>().myNoticeRange = myCurrentWeapon.ModifySight(100);
        }
    }
    /// <summary>
    /// During cutscenes the hook stays at the gun or flies to a cutscene target, and nothing else
    /// runs. Otherwise it locks the plane, aims the bones at the hook, emits the muzzle dust and
    /// smooths the body and model rotations.
    /// </summary>
    public void LateUpdate()

    {
        if (GameHandler.cutscene)
        {
            if (!GameHandler.currentCutscene.grappleTarget)
            {
                hookHead.transform.position = myGun2.transform.position;
                hookHead.transform.rotation = myGun2.transform.rotation * Quaternion.Euler(0f, 270f, 0f);
                grappleLine.enabled = false;
            }
            else
            {
                // Lerp clamps t = (sceneStart + 1 − now) × 2. For the first 0.5 s t ≥ 1 and the
                // hook stays at the gun. At sceneStart + 0.75 it is halfway, and from sceneStart +
                // 1 on it stays at the target.
                hookHead.transform.position = Vector3.Lerp(GameHandler.currentCutscene.grappleTarget.transform.position, myGun2.transform.position, (GameHandler.currentCutscene.sceneStart + 1f - Time.time)*2);
                grappleLine.enabled = true;
                grappleLine.SetPosition(0, myGun2.transform.position);
                grappleLine.SetPosition(1, hookHead.transform.position);
            }
            return;
        }


        // Removes drift along camForwardVector. With camForwardVector (0,0,1), anchor z 5 and body
        // z 5.3, the body returns to z 5 with x and y unchanged.
        Vector3 normalVector = Vector3.Project(transform.position - axisStartPosition, camForwardVector);
        transform.position = transform.position - normalVector;

        if (grappleState == GrappleStates.GRAPPLE_NONE)
        {
            
        }
        else // our Custom Bone Transform Code
        {
            // Done in LateUpdate so it overrides this frame's animated pose. The arm aims at the
            // hook with a fixed (-30,0,90) offset, and the neck looks along the same line.
            myShoulder.rotation = Quaternion.LookRotation((hookHead.transform.position - myShoulder.transform.position).normalized, groundVector) * Quaternion.Euler(new Vector3(-30f, 0f, 90f));
            myNeck.transform.rotation = Quaternion.LookRotation((hookHead.transform.position - myShoulder.transform.position).normalized, groundVector);

        }

        // One burst per StartGrapple, 0.1 along grappleDir.
        if (_doMuzzle2)
        {
            _doMuzzle2 = false;
            myShotDust.transform.position = transform.position + grappleDir * 0.1f;
            myShotDust.Emit();

        }

        Quaternion _finalRot = _desiredAngle;
        Vector3 newEuler = _finalRot.eulerAngles;
        _finalRot.eulerAngles = newEuler;

        // The body turns only toward groundRotation, which faces rightVector. Facing left is shown
        // by animObj's rotation alone.
        rigidbody.rotation = Quaternion.Slerp(transform.rotation, groundRotation, Time.deltaTime * damping);

        // While pulling, the model looks at the hook; within 0.75 it keeps its last rotation.
        // Otherwise it slerps from the stored rotation toward the facing target.
        if (grappleState == GrappleStates.GRAPPLE_PULL)
        {
            if (Vector3.Distance(transform.position, hookHead.transform.position) >= 0.75f)
            {
                animObj.transform.LookAt(hookHead.transform.position, groundVector);
                currentModelRotation = animObj.transform.rotation;                
            }
        }
        else
        {
            currentModelRotation = Quaternion.Slerp(currentModelRotation, _finalRot, Time.deltaTime * damping);
            animObj.transform.rotation = currentModelRotation;
        }
        
     }

    /// <summary>
    /// Plays a step sound through the child Feet found on first use, passing grounded. A parameter
    /// equal to the last one is skipped, so each of step1 and step2 sounds once until the other or
    /// an idle reset comes.
    /// </summary>
    public void CheckFootStep (string parameter)
    {
        if (feet == null)
        {
            feet = GetComponentInChildren<Feet>();
            
        }
        if (_lastPlayedSound != parameter)
        {
            _lastPlayedSound = parameter;
            feet.playStep(parameter, grounded);
        }
        


    }
    /// <summary>
    /// The item held; this class tests only NONE and POGO.
    /// </summary>
    public enum Hold
    {
        NONE, POGO, PIG, BEACON
    }


    ///|||||||||||||PauseScreen Values||||||||||||||\\\
    //Define some variables
    public Texture2D HUDIcon_Base, HUDLife_Base;
    /// <summary>
    /// OnGUI steps the blink: NextBlinkToggle is the real time of the next toggle, blinkDuration is
    /// the interval, and BlinkCount is the toggles left.
    /// </summary>
    public double NextBlinkToggle;
    public float blinkDuration;
    public int BlinkCount;

    /// <summary>
    /// lastTime and RTDeltaTime give the real-time frame delta worked out in Update.
    /// </summary>
    public double lastTime, RTDeltaTime, quickEquipTime;
    public Texture2D bgImage, fgImage;
    public GUIStyle customGuiStyle;
    public bool drawGUI;
    /// <summary>
    /// Static, so one value is shared by all instances.
    /// </summary>
    public static bool showInventory;
    public int storedItemIndex;
    public Vector3 lastGrapplePos;
    public AudioClip grappleStartSound, grappleAttachSound, grappleDetachSound, grappleReelSound;
    /// <summary>
    /// Skipped in free camera mode or when drawGUI is off, which also pauses the blink countdown.
    /// Draws the weapon icon, blinking after a switch, the crosshair while aiming, and the weapon's
    /// own GUI.
    /// </summary>
    private void OnGUI()
    {
        if (cameraObject.currentMode == MGSCamera.CamMode.FreeMove)
        {
            return;
        }
        if (!drawGUI)
            return;
        
        // Coordinates use an 800×600 layout. At 1600×1200 the scale is 2, so the 64 px icon at
        // (10,10) draws at (20,20), 128 px wide.
        float rx = Screen.width / 800f;
        float ry = Screen.height / 600f;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));
        // Stepping NextBlinkToggle from its old value keeps a steady rhythm; after a pause, later
        // calls each catch up one toggle.
        if (BlinkCount > 0 && Time.realtimeSinceStartup >= NextBlinkToggle)
        {
            BlinkCount--;
            NextBlinkToggle += blinkDuration;
        }
        if (myCurrentWeapon == null)
            return;
        // Even counts show the icon, so a finished blink (0) leaves it visible.
        if (BlinkCount % 2 == 0)
        {
            GUI.DrawTexture(new Rect(10, 10, 64, 64), myCurrentWeapon.HUDIcon());
        }
        if (Aiming)
        {
            // A 32 px cross at (384,284) is centered on (400,300) of the 800×600 layout.
            GUI.DrawTexture(new Rect(384, 284, 32, 32), myCurrentWeapon.CrossHair());
        }
        myCurrentWeapon.DrawGUI();
    }
}
