/*
 * Base weapon component whose virtual methods return neutral defaults (no aiming, null animations,
 * unchanged sight distance) for subclasses to override. Start finds the root object and its
 * StitchParts, and Show and Hide then attach or remove the weapon model through that combiner. A
 * visibility flag makes repeated Show or Hide calls do nothing.
 */
using UnityEngine;

public class MGSWeapon : MonoBehaviour {
	
	public PlayerScript myPlayerScript;
	
	protected GameObject myOwner;
	
	public GameObject myModelPefab;
	
	protected StitchParts myModelCombiner;
	
	protected bool _modelVisible;
	
	public LayerMask mask;
	
	public Texture2D myHUDIcon;
	public Texture2D myCrossHair;
	
	public virtual float ModifySight(float currDist) {
		return currDist;
	}
	
	public virtual void Equip(){
	}
	
	// Use this for initialization
	public virtual void Start () {
		// Start must run before Show or Hide, because both rely on myModelCombiner set here.
		myOwner = transform.root.gameObject;
		myModelCombiner = transform.root.GetComponentInChildren<StitchParts>();
		_modelVisible = false;
	}
	
	public virtual void Hide(){
		if (_modelVisible)
		{
			myModelCombiner.HideWeapon();
			_modelVisible = false;
		}
	}
	
	public virtual void StartAim(){
	}
	
	public virtual bool CanAim(){
		return false;
	}
	
	public virtual void Show(){
		if (!_modelVisible)
		{
			if (myModelPefab != null) {
				myModelCombiner.EquipWeapon(myModelPefab);
			}
			// The weapon counts as visible even without a prefab, so a later Hide still calls
			// HideWeapon.
			_modelVisible = true;
		}
	}
	
	public virtual string IdleAnim(){
		return null;
	}
	
	public virtual void Fire(){
		
	}

	// Don't have a seperate get for walk and run aways return something.
	public virtual string WalkAnim(){
		return IdleAnim();
	}
	
	
	public virtual Texture2D HUDIcon() {
		return myHUDIcon;
	}
	
	public virtual Texture2D CrossHair() {
		return myCrossHair;
	}
	
	public virtual void DrawGUI() {
	}
	
	public virtual string AimAnim(){
		return null;
	}
	
	public virtual string ShootAnim(){
		return null;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
}
