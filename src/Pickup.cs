using UnityEngine;

/// <summary>
/// Something the hook can pull the player to; touching it, the player takes what it holds.
/// </summary>
public class Pickup : MonoBehaviour {
	
	public PlayerScript.Hold holds = PlayerScript.Hold.POGO;
	
	public void PlayerTouch(PlayerScript player) {
		player.held = holds;
		if (holds == PlayerScript.Hold.POGO) {
			player.part.EquipWeapon(player.pogoModel);
		} else if (holds == PlayerScript.Hold.PIG) {
			player.part.EquipWeapon(player.pigModel);
		}
		// Used up once taken.
		Destroy(gameObject);
	}
}
