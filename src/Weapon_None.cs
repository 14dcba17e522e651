/*
 * Empty-handed weapon: the idle, aim and shoot animation queries return null, and Update does
 * nothing.
 */
using UnityEngine;

public class Weapon_None : MGSWeapon
{

	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}
	
	public override string IdleAnim()
	{
		return null;
	}
	
	public override string AimAnim()
	{
		return null;
	}
	
	public override string ShootAnim()
	{
		return null;
	}
	
	public override void Update()
	{
	}
}
