/*
 * Runs a Unity camera on each physics step. It plays queued voice clips one at a time and types
 * each subtitle into a TextMesh one character per step. It eases music volume around the voice and
 * poses the camera according to the current mode. It adds a decaying kick rotation on top and
 * steers depth of field toward what the camera follows. OnGUI draws the fades, a flash and the
 * screen edges, and the fadeValue it computes scales the music volume in FixedUpdate. ChangePlayer
 * caches the PlayerScript that DefaultCamera reads for its offset, up vector and zoom.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGSCamera : MonoBehaviour {

public enum CamMode{Default,Aim,ScriptedStatic,FreeMove,Alert};
	public Transform player;
	public Transform target;
	public float defaultDistance ;
	public float distance ;
	public float xSpeed;
	public float ySpeed;
	public float fadeInTime;
	public float fadeOutTime;

	public float yMinLimit ;
	public float yMaxLimit ;
	
	private float x;
	private float y;
	public float fadeValue;
	public bool hugWall;
	public Quaternion hugDir;

	public string desiredText;
	public TextMesh myText;
	public float currentSideOffset;
	public Vector3 interpPosition;
	public Quaternion interpRotation;
	public float interpStart;
	public enum CameraDir{Left,Right}
	public AudioSource music;
	public float musicVolume;
	public bool ignoreClip;
	
	public Texture2D ScreenEdges;
	public Texture2D FlashTexture;
	public Texture2D FadeTexture;
	public AudioSource myAudioSource;
	public List<CutscenePart> CSlist;
	/// <summary>
	/// One queued voice line: a clip plus the subtitle typed while it plays.
	/// </summary>
	public struct CutscenePart{
		public AudioClip audioclip;
		public string text;
	}
	public CameraDir currentDir;

	/// <summary>
	/// Appends to the back of the queue, which FixedUpdate plays first-in first-out. Awake replaces
	/// CSlist with a new list, so anything queued before Awake runs is lost.
	/// </summary>
	public void queueSound(AudioClip soundclip, string subTitle){
		CutscenePart newCP = new CutscenePart();
		newCP.audioclip = soundclip;
		newCP.text = subTitle;
		CSlist.Add(newCP);
	}

	public DepthOfFieldEffect  dof;
	public CamMode currentMode;
	public CamMode oldMode;
	public Vector3 desiredPosition;
	public Vector3 startKickAngle;
	public Vector3 desiredKickAngle;
	public Vector3 kickAngle;
	float kickTime;
	float kickUpRatio;
	public float currentKickTime;
	Vector3 lookAtPos;
	bool lockCam;
	public CameraShift myCameraShift;
	Quaternion alertDir;
	Vector3 FMovePos; //Free move var
    Quaternion FMoveRot;

	/// <summary>
	/// Alert is sticky: once currentMode is Alert, every request through here is ignored, including
	/// another Alert.
	/// </summary>
	public void SwitchMode(CamMode cam_mode){
		if (currentMode != CamMode.Alert){
			currentMode = cam_mode;
		}
	}

	/// <summary>
	/// The direction to tr is sampled once, at call time, and is not tracked afterwards. Calling
	/// this again while already in Alert still re-aims alertDir.
	/// </summary>
	public void AlertCam(Transform tr){
		alertDir = Quaternion.LookRotation(tr.position - transform.position);
		SwitchMode(CamMode.Alert);
	}
	/// <summary>
	/// The offsets are added to the current kick, so quick repeated kicks stack. For example, with
	/// kickAngle at zero, KickAngle(-5,0,0) aims for (-5,0,0), reaches it over kickTime (0.1 s),
	/// and then eases back.
	/// </summary>
	public void KickAngle(float x, float y, float z){
		startKickAngle = kickAngle;
		desiredKickAngle.x = kickAngle.x + x;
		desiredKickAngle.y = kickAngle.y + y;
		desiredKickAngle.z = kickAngle.z + z;
		currentKickTime = Time.time + kickTime;
	}

	public void Awake(){
		musicVolume = .1f;
		kickTime = .1f;
		// Gives OnGUI a one-second fade-in that starts when the object wakes.
		fadeInTime = Time.time + 1; 
		myText.text = "";
		CSlist = new List<CutscenePart>();
		dof = GetComponent<DepthOfFieldEffect>();
		currentDir = CameraDir.Right;
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		// The playedSound flag on the shared CameraShift keeps its clips from being queued twice.
		// subTitles is read with the same index as audioClips, so it needs at least as many
		// entries.
		if  (myCameraShift && myCameraShift.playSound){
			if (!myCameraShift.playedSound){
				for (int i=0; i < myCameraShift.audioClips.Length;i++){
					queueSound(myCameraShift.audioClips[i], myCameraShift.subTitles[i]);	
				}
				myCameraShift.playedSound = true;
				print ("Queued sound");
			}
		}
		
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	public void FixedUpdate(){
		if (CSlist.Count > 0){
			// A clip only starts once the source is idle, so lines play back to back. Clearing the
			// text makes the new subtitle type from empty.
			if (!myAudioSource.isPlaying){
				desiredText = CSlist[0].text;
				myText.text = "";
				myAudioSource.clip = CSlist[0].audioclip;
				myAudioSource.Play ();
				CSlist.RemoveAt(0);
			}
		}
		// Adds one character per physics step, so a 20-character subtitle takes 20 steps to
		// appear.
		if (myText.text.Length < desiredText.Length) {
			myText.text += desiredText[myText.text.Length];
		}
		// During a cutscene, music eases toward 0. Otherwise it eases toward 1 with no voice
		// playing and toward 0.5 under a voice line. A volume that is exactly 0 stays 0 outside
		// cutscenes.
		if (GameHandler.cutscene) {
			musicVolume = Mathf.Lerp (musicVolume, 0, Time.deltaTime);
		} else {
			if (!myAudioSource.isPlaying){
				desiredText = "";	
				myText.text = "";
				if (musicVolume != 0){
					musicVolume = Mathf.Lerp (musicVolume, 1, Time.deltaTime);
				}
			} else {
				if (musicVolume != 0){
					musicVolume = Mathf.Lerp (musicVolume, 0.5f, Time.deltaTime);
				}
			}
		}
		// fadeValue is 0 when fully faded out, so the music is silenced along with the picture.
		music.volume = musicVolume * fadeValue;
		// With no target, the audio and subtitle work above still runs, but the camera and depth
		// of field are left alone.
		if (!target)
			return;
		
		// Last step's kick comes off before the mode turns the camera, and goes back on after.
		transform.rotation = transform.rotation * Quaternion.Inverse(Quaternion.Euler(kickAngle));
		switch (currentMode) {
			case CamMode.Default: DefaultCamera(); break; 
			case CamMode.FreeMove: FreeMove(); break; 
			case CamMode.Alert: transform.rotation = Quaternion.Slerp(transform.rotation, alertDir, Time.deltaTime * 8); break;
		}

		// Recorded after the mode has run, so FreeMove can tell its first step from the ones after
		// it.
		oldMode = currentMode;
		// The kick turns from startKickAngle to desiredKickAngle until currentKickTime, then eases back to zero.
		if (Time.time < currentKickTime){
			// The blend factor falls from 1 to 0 as the kick time runs out. With 0.05 s left of
			// 0.1, the kick sits halfway between start and desired.
			kickAngle = Vector3.Lerp(desiredKickAngle, startKickAngle, (currentKickTime - Time.time) / kickTime);
		} else {
			kickAngle = Vector3.Lerp(kickAngle, Vector3.zero, Time.deltaTime * 8);
		}
		transform.rotation = transform.rotation * Quaternion.Euler(kickAngle);

		
        //dof

        if (dof)
        {
            float dist = Vector3.Distance(transform.position, target.transform.position);
            // A CameraShift that asks for it redirects focus to its own dofTarget.
            if (myCameraShift != null && myCameraShift.changeDOF){
            dist = Vector3.Distance(transform.position, myCameraShift.dofTarget.position);
            }
            dof.focalDistance = Mathf.Lerp(dof.focalDistance , dist, Time.deltaTime * 8);
            // The range is always twice the smoothed focal distance, for example 10 when focus is
            // 5.
            dof.focalRange = dof.focalDistance * 2;
        }
		
	}

    private PlayerScript ps;
	
#region Cutscene Camera
	/// <summary>
	/// On entering the mode, this copies the current pose so the camera does not jump. Keys then
	/// move along FMoveRot's own axes at 16 units/s (4 while ";" is held), and the arrow keys turn
	/// yaw and pitch at 60 degrees/s. The pose fully overwrites the transform, so only the kick
	/// added afterwards in FixedUpdate changes it.
	/// </summary>
	public void FreeMove(){
		if (oldMode != CamMode.FreeMove){
			FMovePos = transform.position;
			FMoveRot = transform.rotation;
		}
        float speed = 16f;
		float sensitivity = 60f;
        if (Input.GetKey(";"))
        {
            speed *= 0.25f;
        }
		if (Input.GetKey("i"))
        {
			FMovePos += FMoveRot * Vector3.forward * Time.deltaTime * speed;
		}
		if (Input.GetKey("k"))
        {
			FMovePos += FMoveRot * Vector3.back * Time.deltaTime * speed;
		}
		if (Input.GetKey("j"))
        {
			FMovePos += FMoveRot * Vector3.left * Time.deltaTime * speed;
		}
		if (Input.GetKey("l"))
        {
			FMovePos += FMoveRot * Vector3.right * Time.deltaTime * speed;
		}
		if (Input.GetKey("u"))
        {
			FMovePos += FMoveRot * Vector3.up * Time.deltaTime * speed;
		}
		if (Input.GetKey("o"))
        {
			FMovePos += FMoveRot * Vector3.down * Time.deltaTime * speed;
		}
		
		if (Input.GetKey("left"))
        {
			Vector3 newangle = FMoveRot.eulerAngles;
			newangle.y -= sensitivity * Time.deltaTime;
			FMoveRot.eulerAngles = newangle;

			print (FMoveRot.eulerAngles.y);
		}
		if (Input.GetKey("right"))
        {
			Vector3 newangle = FMoveRot.eulerAngles;
			newangle.y += sensitivity * Time.deltaTime;
			FMoveRot.eulerAngles = newangle;
			
			print (FMoveRot.eulerAngles.y);
		}
		if (Input.GetKey("up"))
        {
			Vector3 newangle = FMoveRot.eulerAngles;
			newangle.x -= sensitivity * Time.deltaTime;
			FMoveRot.eulerAngles = newangle;
			
			print (FMoveRot.eulerAngles.y);
		}
		if (Input.GetKey("down"))
        {
			Vector3 newangle = FMoveRot.eulerAngles;
			newangle.x += sensitivity * Time.deltaTime;
			FMoveRot.eulerAngles = newangle;
			
			print (FMoveRot.eulerAngles.y);
		}
		
		transform.position = FMovePos;
		transform.rotation = FMoveRot;
	}
#endregion

	/// <summary>
	/// ps becomes null when the new target has no PlayerScript. DefaultCamera then narrows the view
	/// and keeps the last cameraOffset and groundVector.
	/// </summary>
	public void ChangePlayer(Transform newPlayer){
		target = newPlayer;
		ps = null;
		if (target.GetComponent<PlayerScript>()){
			ps = target.GetComponent<PlayerScript>();
		}
	}
	
	public Vector3 cameraOffset;
    public Vector3 groundVector;
	public void DefaultCamera(){

		if (target) {



            if (!ps)
            {
                // The field of view moves at 240 degrees/s, toward 30 without a PlayerScript and
                // toward 60 with one. ClampAngle holds it to that range.
                camera.fieldOfView -= Time.deltaTime * 60 * 4;
            }
            else
            {
                camera.fieldOfView += Time.deltaTime * 60 * 4;
            }
			camera.fieldOfView = ClampAngle (camera.fieldOfView,30,60);

            if (ps)
            {
                cameraOffset = ps.camForwardVector;
                groundVector = ps.groundVector;
            }

			// Places the camera behind the target along cameraOffset. For example, offset (0,0,1),
			// distance 5 and target at the origin give (0,0,-5).
			desiredPosition = cameraOffset*-distance + target.position;
			bool doUpdate = true;
			// The grapple sets distance to 2 at once and turns toward the grapple point. doUpdate
			// stays true here, so the usual look rotation below is also blended in during the same
			// step.
			if (ps && ps.grappleTarget != null){
				distance = 2;
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (ps.grappleTarget.transform.position - target.transform.position), Time.deltaTime * 3);
				
			}
			// CameraShift settings only apply while the camera follows player itself. Any other
			// target just eases back to defaultDistance.
			if (myCameraShift != null && player == target){
				if (myCameraShift.changeDistance){
					distance = Mathf.Lerp (distance, myCameraShift.distance, Time.deltaTime * 2);
				} else {
					distance = Mathf.Lerp (distance, defaultDistance, Time.deltaTime * 2);
					
				}
				if (myCameraShift.sendPosition){
					desiredPosition = myCameraShift.transform.position;
					if (myCameraShift.isFollowCam){
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - desiredPosition), Time.deltaTime * 3);		
						doUpdate = false;
					}else if (myCameraShift.sendRotation){
						transform.rotation = Quaternion.Slerp (transform.rotation, myCameraShift.transform.rotation, Time.deltaTime * 3);		
						doUpdate = false;
					}
				} else {
					if (myCameraShift.isFollowCam){
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - desiredPosition), Time.deltaTime * 3);		
						doUpdate = false;
						
					} else if (myCameraShift.sendRotation){
						// Rotating the offset by the shift's rotation swings the camera around the
						// target, not only its facing.
						desiredPosition = myCameraShift.transform.rotation * (cameraOffset * - distance) + target.position;
						transform.rotation = Quaternion.Slerp (transform.rotation, myCameraShift.transform.rotation, Time.deltaTime * 8);		
						doUpdate = false;
					}
				}
						// This branch follows at half the rate of the plain branch (4 against 8).
						transform.position = Vector3.Slerp(transform.position, desiredPosition, Time.deltaTime * 4);
			} else {
				distance = Mathf.Lerp (distance, defaultDistance, Time.deltaTime * 2);
				transform.position = Vector3.Slerp(transform.position, desiredPosition, Time.deltaTime * 8);
			}
			// doUpdate is false whenever a CameraShift has already set the rotation this step.
			if (doUpdate){
				Quaternion rotation = Quaternion.LookRotation(cameraOffset, groundVector);
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 8);
			}

		}
	}

	/// <summary>
	/// Wraps by 360 at most once, then clamps. For example, 370 becomes 10 and is then clamped up
	/// to a min of 30.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;			
		return Mathf.Clamp (angle, min, max);
	}
	
	public float thunderTime;
	public float thunderDuration;
    /// <summary>
    /// Draws on a virtual 800x600 canvas scaled to the real screen. Fade in: alpha equals the
    /// seconds left, so it clears over the last second while fadeValue rises to 1. Fade out ramps
    /// alpha up as fadeOutTime nears, then keeps the screen covered with fadeValue at 0 until
    /// fadeOutTime is cleared elsewhere.
    /// </summary>
    private void OnGUI() {

        float ratioX = Screen.width / (800.0f);
        float ratioY = Screen.height / (600.0f);
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (ratioX, ratioY, 1)); 
		if (fadeInTime > 0) {
			if (Time.time < fadeInTime) {
				GUI.color = new Color(1,1,1,(fadeInTime - Time.time));
				GUI.DrawTexture(new Rect(0, 0, 800, 600),FadeTexture);
				fadeValue = 1 - (fadeInTime - Time.time);
			} else {
				fadeInTime = 0;
				fadeValue = 1;
			}
		}
		if (fadeOutTime > 0) {
			if (Time.time < fadeOutTime) {
				GUI.color = new Color(1,1,1,1-(fadeOutTime - Time.time));
				GUI.DrawTexture(new Rect(0, 0, 800, 600),FadeTexture);
				fadeValue = fadeOutTime - Time.time;
			}  else {
				GUI.color = Color.white;
				GUI.DrawTexture(new Rect(0, 0, 800, 600),FadeTexture);
				fadeValue = 0;
			}
		}
		GUI.color = Color.white;
		// The flash replaces the screen edges until thunderTime passes. The step that resets it
		// draws neither texture.
		if (thunderTime > 0){
			if (Time.time < thunderTime) {
				GUI.DrawTexture(new Rect(0, 0, 800, 600),FlashTexture);
			} else {
				thunderTime = 0;
			}
		} else {
			GUI.DrawTexture(new Rect(0, 0, 800, 600),ScreenEdges);
		}
	}
}
