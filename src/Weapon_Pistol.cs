/*
 * Pistol whose aim and fire both trace from the screen centre: first from the camera to find the
 * aimed point, then from the owner toward it. Starting to aim plays a cock sound. If the owner's
 * trace hits an enemy-tagged object closer than 3 units that has a SoldierAI, it also plays freeze
 * sounds and freezes that soldier. Firing plays the shot, places the muzzle particles at the
 * muzzle bone and kicks the camera. On a hit it plays a body or wall sound, makes an enemy
 * SoldierAI faint, and spawns spark and smoke effects turned to the hit surface.
 */
using UnityEngine;

public class Weapon_Pistol : MGSWeapon
{
	public ParticleEmitter myMuzzle;
	public Transform myMuzzleBone;
	public AudioSource audiosource;
	
	public AudioClip fireSound;
	public AudioClip freezeSound;
	public AudioClip cockSound;
	
	public AudioClip hitBody;
	public AudioClip hitWall;
	
	public AudioClip snakeFreezeSound;
	
	public GameObject sparkPrefab;
	public GameObject smokePrefab;
	public GameObject smoke2Prefab;
	public GameObject smoke3Prefab;

	private MGSCamera cameraObject;
	
	private RaycastHit hit;
	
	public override void Start ()
	{	
		cameraObject = Camera.main.GetComponent<MGSCamera> ();
		audiosource = GetComponent<AudioSource>();
		base.Start ();
	}
	
	public override string IdleAnim()
	{
		return "top_pistol_idle";
	}
	
	public override void StartAim()
	{
		audiosource.clip = cockSound;
		audiosource.Play();
		
		var width = Screen.width / 2;
		var height = Screen.height / 2;

		var ray = cameraObject.camera.ScreenPointToRay (new Vector3 (width, height));
		// If the camera ray hits nothing, its 2000-unit end point stands in as the aimed point.
		Vector3 pos = ray.origin + ray.direction * 2000;
		if (Physics.Linecast(ray.origin,pos,out hit,mask))
		{
			pos = hit.point;
		}
		var rotation = Quaternion.LookRotation(pos - myOwner.transform.position);
		// Stretches the owner-to-aim direction back out to 2000 units, so the second trace is not
		// cut short at the aimed point.
		pos = rotation * new Vector3(0,0,2000) + myOwner.transform.position;
		if (Physics.Linecast(myOwner.transform.position,pos,out hit,mask))
		{
		}
		pos = hit.point;
		
		// All three conditions must hold; on a miss the collider is null, so nothing is frozen.
		if (hit.distance < 3 && hit.collider && hit.collider.gameObject.tag == "Enemy Soldiers")
		{
			var sAI = hit.collider.gameObject.GetComponent<SoldierAI>();
			if (sAI)
			{
				// The freeze line plays on the player's own sound source, while the freeze effect
				// plays at the hit point.
				myPlayerScript.mySound.clip = snakeFreezeSound;
				myPlayerScript.mySound.Play();
				
				AudioSource.PlayClipAtPoint(freezeSound,hit.point,0.5f);
				sAI.Freeze();
			}
		}
	}
	
	public override string AimAnim()
	{
		return "top_pistol_aim";
	}
	
	public override string WalkAnim()
	{
		return "top_pistol_walk";
	}
	
	public override string ShootAnim()
	{
		return "top_pistol_fire";
	}
	
	public override bool CanAim()
	{
		return true;
	}
	
	public override void Fire()
	{
		audiosource.clip = fireSound;
		audiosource.Play();
		
		// The muzzle emitter is moved to the bone before each emit, turned 225 degrees about Y
		// from the bone's rotation.
		myMuzzle.transform.position = myMuzzleBone.position;
		myMuzzle.transform.rotation = myMuzzleBone.rotation * Quaternion.Euler(0,225,0);
		myMuzzle.Emit();
		
		var width = Screen.width / 2;
		var height = Screen.height / 2;

		var ray = cameraObject.camera.ScreenPointToRay (new Vector3 (width, height));
		Vector3 pos = ray.origin + ray.direction * 2000;
		cameraObject.KickAngle (Random.Range (-2,-5), Random.Range (-5, 5), 0);
		if (Physics.Linecast(ray.origin,pos,out hit,mask))
		{
			pos = hit.point;
		}
		var rotation = Quaternion.LookRotation(pos - myOwner.transform.position);
		pos = rotation * new Vector3(0,0,2000) + myOwner.transform.position;
		if (Physics.Linecast(myOwner.transform.position,pos,out hit,mask))
		{
		}
		pos = hit.point;
		
		if (hit.collider)
		{
			AudioSource.PlayClipAtPoint(hit.collider.gameObject.tag == "Enemy Soldiers" ? hitBody : hitWall,hit.point,0.5f);
			
			// Faint runs only for enemy-tagged hits that carry a SoldierAI; other hits get the
			// wall sound and effects only.
			if (hit.collider.gameObject.tag == "Enemy Soldiers")
			{
				var sAI = hit.collider.gameObject.GetComponent<SoldierAI>();
				if (sAI)
				{
					sAI.Faint();
				}
			}
			// LookRotation makes the hit normal the effect's forward axis. The spark then tips 90
			// degrees about X, and all three smokes share a -90 degree Y turn.
			Instantiate(sparkPrefab,hit.point,Quaternion.LookRotation(hit.normal) * Quaternion.Euler(90,0,0));
			Instantiate(smokePrefab,hit.point,Quaternion.LookRotation(hit.normal) * Quaternion.Euler(0,-90,0));
			Instantiate(smoke2Prefab,hit.point,Quaternion.LookRotation(hit.normal) * Quaternion.Euler(0,-90,0));
			Instantiate(smoke3Prefab,hit.point,Quaternion.LookRotation(hit.normal) * Quaternion.Euler(0,-90,0));
		}
	}
	
	public override void Update() {
	}
}
