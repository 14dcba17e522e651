/*
 * Camouflage sheet that hides the player after they stand still on the ground while it is
 * equipped. Hiding swaps the player's skinned mesh materials to the stealth material, and
 * ModifySight then caps sight distance at 2. Any movement re-equips the model if hidden and resets
 * the hide timer. Unequipping or calling Equip clears both flags.
 */
using UnityEngine;

public class Weapon_Sheet : MGSWeapon {

	public bool hideStart;
	public bool isHidden;
	public double hideTime;
	public Material stealthMat;
	
	public override void Start ()
	{
		base.Start ();
	
	}
	
	public override float ModifySight(float currDist)
	{
		if (isHidden)
		{
			// While hidden, every incoming sight distance is replaced by 2.
			return 2;
		}
		return currDist;
	}
	
	public override void Equip ()
	{
		base.Equip ();
		hideStart = false;
		isHidden = false;
	}
	
	public override string IdleAnim()
	{
		return "top_sheet_hide";
	}
	
	public override string AimAnim()
	{
		return null;
	}
	
	public override string WalkAnim()
	{
		return "top_sheet_idle";
	}
	
	public override string ShootAnim()
	{
		return null;
	}
	
	public override bool CanAim()
	{
		return false;
	}
	
	public override void Update ()
	{
		if (myPlayerScript.myCurrentWeapon == this)
		{
			if (myPlayerScript.grounded)
			{
				if (myPlayerScript.GetSpeed() == 0)
				{
					if (!hideStart)
					{
						hideStart = true;
						// Hiding waits half a second after the first still frame; for example,
						// stopping at t=10.0 hides at t>=10.5.
						hideTime = Time.time + 0.5f;
					}
					else if (Time.time >= hideTime && !isHidden)
					{
						var smeshes = myPlayerScript.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(); 
						
						foreach (SkinnedMeshRenderer smesh in smeshes)
						{
							smesh.material = stealthMat;
						}
						isHidden = true;
					}
				}
				else
				{
					if (isHidden)
					{
						// The model is re-equipped only when the material swap has actually
						// happened.
						myModelCombiner.EquipWeapon(myModelPefab);
					}
					isHidden = false;
					hideStart = false;
				}
			}
		}
		else
		{
			isHidden = false;
			hideStart = false;
		}
	}
}
