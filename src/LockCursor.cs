/*
 * Locks the cursor at start except on the OSX and Windows web players, and locks it again on any
 * frame the left mouse button is held.
 */
using System;
using UnityEngine;

[Serializable]
public class LockCursor : MonoBehaviour
{
	public LockCursor()
	{
	}
	
	public void Start()
	{
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) Screen.lockCursor = false;
		else Screen.lockCursor = true;
	}
	
	public void Update()
	{
		if (Input.GetMouseButton(0)) Screen.lockCursor = true;
	}
	
	public void Main()
	{
	}
}
