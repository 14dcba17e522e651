// Stand-in for UnityEngine's sound, camera and rendering components: not Unity. Nothing is drawn or heard;
// a sound started is written to the console and kept in Host.Sounds, and a source plays for its clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, maxVolume = 1;
		AudioClip playing;
		float playedAt;
		public bool isPlaying { get { return playing != null && Time.time < playedAt + playing.length; } }
		public void Play()
		{
			playing = clip;
			playedAt = Time.time;
			Host.Heard(clip, name);
		}
		public void PlayOneShot(AudioClip clip) { Host.Heard(clip, name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Host.Heard(clip, name); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Host.Heard(clip, position.ToString()); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>The camera of the first active object tagged MainCamera.</summary>
		public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.camera; } }
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader.name; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
	}

	public class ParticleRenderer : Renderer { }

	/// <summary>Draws nothing, so its points are not kept.</summary>
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Counts what it emits.</summary>
	public class ParticleEmitter : Component
	{
		public float maxEmission;
		public int particleCount;
		public void Emit() { particleCount++; }
	}
}
