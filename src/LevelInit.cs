/*
 * Locks the cursor at start and when this object is clicked, while Escape unlocks it; Update
 * compares the lock state with wasLocked so the empty DidLockCursor or DidUnlockCursor hook runs
 * once per change.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInit : MonoBehaviour
{
	private bool wasLocked;
	
	public LevelInit()
	{
		wasLocked = false;
	}
	
	public void Start()
	{
		Screen.lockCursor = true;
	}
	
	public void DidLockCursor()
	{
	}
	
	public void DidUnlockCursor()
	{
	}
	
	public void OnMouseDown()
	{
		Screen.lockCursor = true;
	}
	
	public void Update()
	{
		if (Input.GetKeyDown("escape")) Screen.lockCursor = false;
		if (!Screen.lockCursor && wasLocked)
		{
			wasLocked = false;
			DidUnlockCursor();
		}
		else if (Screen.lockCursor && !wasLocked)
		{
			wasLocked = true;
			DidLockCursor();
		}
	}
	
	public void Main()
	{
	}
}
