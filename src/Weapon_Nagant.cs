/*
 * Rifle that plays a cock sound when aiming starts. On fire it plays the shot, emits muzzle
 * particles, kicks the camera and traces the shot in two passes. The first pass goes from the
 * camera through the screen centre to find the aimed point. The second goes from the owner toward
 * that point, so anything nearer the owner takes the hit. A hit plays a body or wall sound chosen
 * by tag and spawns a fear point.
 */
using UnityEngine;

public class Weapon_Nagant : MGSWeapon
{
	public ParticleEmitter myMuzzle;
	public AudioSource audiosource;
	
	public AudioClip fireSound;
	public AudioClip cockSound;
	
	public AudioClip hitBody;
	public AudioClip hitWall;
	
	public GameObject fearPointPrefab;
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
		return "top_rifle_idle";
	}
	
	public override void StartAim()
	{
		audiosource.clip = cockSound;
		audiosource.Play();
	}
	
	public override string AimAnim()
	{
		return "top_rifle_aim";
	}
	
	public override string WalkAnim()
	{
		return "top_rifle_walk";
	}
	
	public override string ShootAnim()
	{
		return "top_rifle_fire";
	}
	public override bool CanAim()
	{
		return true;
	}
	
	public override void Fire()
	{
		audiosource.clip = fireSound;
		audiosource.Play();
		
		myMuzzle.Emit();

		// Integer halves of the screen size give the centre; for example, 1920x1080 gives (960,
		// 540).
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
		// Re-extends the owner-to-aim direction to 2000 units, so the second trace can reach past
		// the aimed point.
		pos = rotation * new Vector3(0,0,2000) + myOwner.transform.position;
		
		if (Physics.Linecast(myOwner.transform.position,pos,out hit,mask))
		{
		}
		pos = hit.point;
		
		// When the second trace hits nothing, the collider is null and no sound or fear point is
		// produced.
		if (hit.collider)
		{
			AudioSource.PlayClipAtPoint(hit.collider.gameObject.tag == "Enemy Soldiers" ? hitBody : hitWall,hit.point,0.5f);
			
			// The fear point sits one unit out along the surface normal, turned to face opposite
			// the owner.
			Instantiate(fearPointPrefab,hit.point + hit.normal,myOwner.transform.rotation * Quaternion.Euler(0,180,0));
		}
	}
	
	public override void Update()
	{
	}
}
