/*
 * Box weapon that cannot aim or shoot. Aim and shoot animations are null, and idle plays a hide
 * pose. ModifySight ignores the incoming distance and always returns infinity.
 */
using UnityEngine;

public class Weapon_Box : MGSWeapon
{

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
	
	}
	
	public override float ModifySight(float currDist)
	{
		return Mathf.Infinity;
	}
	
	public override string IdleAnim()
	{
		return "top_box_hide";
	}
	
	public override string AimAnim()
	{
		return null;
	}
	
	public override string WalkAnim()
	{
		return "top_box_idle";
	}
	
	public override string ShootAnim()
	{
		return null;
	}
	
	public override bool CanAim()
	{
		return false;
	}
	
	public override void Update()
	{
	}
}
