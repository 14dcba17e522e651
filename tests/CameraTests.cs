/*
 * Runs an MGSCamera through short scenes and reads its state after each span of frames. The scenes
 * cover following the player, changing field of view by target, settling into a CameraShift,
 * flying freely on keys, playing shift dialogue with typed subtitles and ducked music, and drawing
 * the fade, flash and screen edges. Sounds and drawn textures are read from the host's records.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
	[Fact]
	public void FollowsPlayerAndShiftsMoveIt()
	{
		Level.Block("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
		var cam = Level.Camera(new Vector3(0, 1, -10));
		cam.camera.fieldOfView = 45;
		var ps = Level.Player(new Vector3(0, 0.75f, 0));
		Run(2);
		// After 2 s the camera keeps its x and z but takes the player's height of 0.75, widens
		// from 45 to 60 degrees, and focuses at the 10 units between camera and player.
		Assert.Equal(new Vector3(0, 0.75f, -10), cam.transform.position);
		Assert.Equal(60, cam.camera.fieldOfView);
		Assert.Equal(10, cam.dof.focalDistance, 1);
		// A crate as target narrows the view to 30 degrees within 0.2 s.
		cam.ChangePlayer(Level.Block("Crate", new Vector3(3, 0.5f, 0), Vector3.one).transform);
		Run(0.2f);
		Assert.Equal(30, cam.camera.fieldOfView);
		cam.ChangePlayer(ps.transform);
		var shift = Level.Make("Shift", new Vector3(5, 5, -5)).AddComponent<CameraShift>();
		shift.transform.rotation = Quaternion.Euler(30, 0, 0);
		shift.distance = 4;
		shift.lockPlayer = true;
		cam.myCameraShift = shift;
		// With lockPlayer set, held Horizontal input leaves the player at x 0 while the camera
		// settles on the shift's position and rotation at distance 4.
		Input.Set("Horizontal", 1);
		Run(3);
		Assert.True(Vector3.Distance(new Vector3(5, 5, -5), cam.transform.position) < 0.01f);
		Assert.True(Quaternion.Angle(shift.transform.rotation, cam.transform.rotation) < 0.5f);
		Assert.Equal(4, cam.distance, 1);
		Assert.Equal(0, ps.transform.position.x, 2);
	}

	[Fact]
	public void FreeMoveFollowsKeys()
	{
		var cam = Level.Camera(new Vector3(0, 1, -10));
		cam.target = cam.transform;
		cam.SwitchMode(MGSCamera.CamMode.FreeMove);
		// Holding i for 1 s carries the camera from z -10 to 6, which is 16 units a second.
		Input.Set("i", 1);
		Run(1);
		Assert.Equal(new Vector3(0, 1, 6), cam.transform.position);
		// With ; held as well, the next second gains only 4 units, ending at z 10.
		Input.Set(";", 1);
		Run(1);
		Assert.Equal(new Vector3(0, 1, 10), cam.transform.position);
		Input.Set("i", 0);
		// Holding right alone turns the yaw to 30 degrees in 0.5 s.
		Input.Set("right", 1);
		Run(0.5f);
		Assert.Equal(30, cam.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void ShiftLinesPlayInTurnWithSubtitlesAndDuckMusic()
	{
		var shift = Level.Make("Shift", Vector3.zero).AddComponent<CameraShift>();
		shift.playSound = true;
		shift.audioClips = new[] { Level.Clip("line1"), Level.Clip("line2") };
		shift.subTitles = new[] { "Hello", "Bye" };
		var cam = Level.Camera(new Vector3(0, 1, -10), shift);
		// Making the camera with the shift marks its sound as played before any frame runs.
		Assert.True(shift.playedSound);
		Host.Step(0.02f);
		Assert.Equal(new[] { "line1" }, Host.Sounds);
		// The subtitle is typed a letter at a time: one frame shows H, and the whole word shows
		// 0.2 s later.
		Assert.Equal("H", cam.myText.text);
		Run(0.2f);
		Assert.Equal("Hello", cam.myText.text);
		// By 0.62 s the second line and its subtitle have started, and the music is ducked to
		// between 0.1 and 0.5.
		Run(0.4f);
		Assert.Equal(new[] { "line1", "line2" }, Host.Sounds);
		Assert.Equal("Bye", cam.myText.text);
		Assert.InRange(cam.musicVolume, 0.1f, 0.5f);
		Run(6);
		Assert.Equal("", cam.myText.text);
		Assert.True(cam.musicVolume > 0.9f);
	}

	[Fact]
	public void FadesFlashAndEdges()
	{
		var cam = Level.Camera(new Vector3(0, 1, -10));
		// A new camera fades in over about 1 s. Halfway through, fadeValue is 0.5, the fade
		// texture is drawn before the edges, and the music is still under 60 percent of
		// musicVolume.
		Run(0.5f);
		Assert.Equal(0.5f, cam.fadeValue, 2);
		Assert.Equal(new[] { cam.FadeTexture, cam.ScreenEdges }, Host.Drawn);
		Assert.InRange(cam.music.volume, 0.01f, cam.musicVolume * 0.6f);
		Run(0.6f);
		Assert.Equal(1, cam.fadeValue);
		Assert.Equal(new[] { cam.ScreenEdges }, Host.Drawn);
		// The flash is drawn alone from the very next frame, before thunderTime arrives, and the
		// edges return once thunderTime has passed.
		cam.thunderTime = Time.time + 0.2f;
		Host.Step(0.02f);
		Assert.Equal(new[] { cam.FlashTexture }, Host.Drawn);
		Run(0.3f);
		Assert.Equal(new[] { cam.ScreenEdges }, Host.Drawn);
		// fadeOutTime set one second ahead runs the fade back down to 0, silences the music and
		// keeps the fade texture drawn.
		cam.fadeOutTime = Time.time + 1;
		Run(0.5f);
		Assert.Equal(0.5f, cam.fadeValue, 2);
		Run(0.6f);
		Assert.Equal(0, cam.fadeValue);
		Assert.Equal(0, cam.music.volume);
		Assert.Contains(cam.FadeTexture, Host.Drawn);
	}
}
