using UnityEngine;

/// <summary>
/// Marks an object tagged Sightable that guards can see.
/// </summary>
public class SightTarget : MonoBehaviour {
	
	public int priority;
	
	/// <summary>
	/// Compared with the squared distance to the guard.
	/// </summary>
	public float myNoticeRange;
	
	public bool raiseAlert;
	
	/// <summary>
	/// A scaring target, such as a fear point, scares each guard that sees it.
	/// </summary>
	public bool scare;
	
	public int Priority(){
		return priority;
	}
	
	public bool IncreaseAlert(){
		return raiseAlert;
	}
	
	public void Sight(SoldierAI guard){
		if (scare) {
			guard.Scare(transform.rotation);
			// Counted as noticed, so the same sight poll leaves the guard afraid.
			guard.currentNotice = SoldierAI.NoticeTypes.Sight;
		}
	}
}
