using UnityEngine;

/// <summary>
/// Sits on the object tagged GameHandler: holds the cutscene state and the checkpoint, and brings the player
/// back there after a death.
/// </summary>
public class GameHandler : MonoBehaviour {
	
	public static bool cutscene;
	public static Cutscene currentCutscene;
	public static PlayerScript player;
	
	/// <summary>
	/// When the dead player comes back; zero while nobody waits to.
	/// </summary>
	public static float respawnTime;
	
	private static Vector3 checkPoint, checkGround, checkForward, checkRight, checkAxis;
	private static Quaternion checkRotation;
	private static CameraShift checkPointShift;
	private float startMusicVolume;
	
	public static void SetCheckPoint(Vector3 position, CameraShift shift) {
		checkPoint = position;
		checkPointShift = shift;
		// The movement plane the player stands on here comes back with it.
		checkGround = player.groundVector;
		checkForward = player.camForwardVector;
		checkRight = player.rightVector;
		checkRotation = player.groundRotation;
		checkAxis = player.axisStartPosition;
	}
	
	void Start() {
		startMusicVolume = Camera.main.GetComponent<MGSCamera>().musicVolume;
	}
	
	void Update() {
		if (respawnTime > 0 && Time.time >= respawnTime) {
			respawnTime = 0;
			player.gameObject.SetActiveRecursively(true);
			player.hookHead.SetActiveRecursively(true);
			player.transform.position = checkPoint;
			player.groundVector = checkGround;
			player.camForwardVector = checkForward;
			player.rightVector = checkRight;
			player.groundRotation = checkRotation;
			player.axisStartPosition = checkAxis;
			player.verticalMovement = player.horizontalMovement = player.desiredMoveDirection = Vector3.zero;
			player.isAlive = true;
			MGSCamera cam = Camera.main.GetComponent<MGSCamera>();
			cam.ChangePlayer(player.transform);
			cam.myCameraShift = checkPointShift;
			cam.musicVolume = startMusicVolume;
		}
	}
}
