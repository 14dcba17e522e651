// Stand-in for the Unity player loop and its statics (Time, Input, Screen, Application, Debug, GUI, LayerMask):
// not Unity. Host is this stand-in's own entry point: a host program empties the scene with Reset, builds
// objects, then runs frames with Step and holds input with Input.Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		public static int frameCount;
		/// <summary>The names of the clips started since Reset, in order.</summary>
		public static List<string> Sounds = new List<string>();
		/// <summary>The textures GUI.DrawTexture drew in this frame's OnGUI.</summary>
		public static List<Texture> Drawn = new List<Texture>();

		public static void Reset()
		{
			scene.Clear(); doomed.Clear(); Sounds.Clear(); Drawn.Clear();
			frameCount = 0; Time.time = Time.deltaTime = 0;
			Input.held.Clear(); Physics.ignored.Clear(); Random.Reset();
			Screen.lockCursor = false;
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, animation, LateUpdate, OnGUI, then destroys.</summary>
		public static void Step(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Component c in Live())
				if (!c.started) { c.started = true; Call(c, "Start", null); }
			// Runs once per Step with the frame's deltaTime, whereas Unity runs FixedUpdate at its
			// fixed timestep, zero or more times a frame.
			foreach (Component c in Live()) Call(c, "FixedUpdate", null);
			Physics.Step(deltaTime);
			if (Input.GetMouseButtonDown(0))
			{
				RaycastHit hit;
				if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
					hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			foreach (Component c in Live()) Call(c, "Update", null);
			foreach (Component c in Live()) if (c is Animation) ((Animation)c).Step(deltaTime);
			foreach (Component c in Live()) Call(c, "LateUpdate", null);
			Drawn.Clear();
			foreach (Component c in Live()) Call(c, "OnGUI", null);
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d);
				if (d.Key is GameObject) Kill((GameObject)d.Key);
				else if (d.Key is Component) { d.Key.destroyed = true; ((Component)d.Key).gameObject.components.Remove((Component)d.Key); }
			}
		}

		static void Kill(GameObject go)
		{
			foreach (Transform t in go.transform.Tree())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				scene.Remove(t.gameObject);
			}
			if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
		}

		/// <summary>The enabled components of active objects, each checked as it is reached.</summary>
		internal static IEnumerable<Component> Live()
		{
			return scene.ToArray().SelectMany(g => g.components.ToArray()).Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy);
		}

		/// <summary>Awake, once, for each component under root whose object is active.</summary>
		internal static void Awaken(GameObject root)
		{
			foreach (Transform t in root.transform.Tree())
				foreach (Component c in t.gameObject.components.ToArray())
					if (!c.awoken && t.gameObject.activeInHierarchy) { c.awoken = true; Call(c, "Awake", null); }
		}

		/// <summary>Calls a script's method by name, public or not, with the value when it takes one.</summary>
		internal static bool Call(Component c, string method, object value)
		{
			if (!(c is MonoBehaviour)) return false;
			Type type = c.GetType();
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		internal static void Heard(AudioClip clip, string where)
		{
			if (clip == null) return;
			Sounds.Add(clip.name);
			Console.WriteLine("sound " + clip.name + " on " + where);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Game time here, unlike Unity's real clock, so it moves only with Step.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	/// <summary>
	/// Only R here; Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode { R }

	public static class Input
	{
		internal static Dictionary<string, float> held = new Dictionary<string, float>();
		static Dictionary<string, int> since = new Dictionary<string, int>();
		/// <summary>Holds a key or button (1) or sets an axis from the next frame on; 0 releases it.</summary>
		public static void Set(string name, float value)
		{
			if (value == 0) { held.Remove(name); return; }
			if (!held.ContainsKey(name)) since[name] = Host.frameCount + 1;
			held[name] = value;
		}
		public static float GetAxis(string name) { float v; return held.TryGetValue(name, out v) ? v : 0; }
		public static bool GetKey(string name) { return GetAxis(name) != 0; }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLower()); }
		public static bool GetKeyDown(string name) { return GetKey(name) && since[name] == Host.frameCount; }
		public static bool GetButton(string name) { return GetKey(name); }
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		/// <summary>
		/// Always the screen centre here, where Unity gives the pointer's place; Step's click ray
		/// goes through it.
		/// </summary>
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f); } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity gives the real window size.
		/// </summary>
		public static int width = 800, height = 600;
		public static bool lockCursor;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// Fixed here, whatever runs the program.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
		/// <summary>
		/// Draws nothing here; Unity shows the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix;
		public static Color color = Color.white;
		/// <summary>
		/// Records the texture in Host.Drawn and paints nothing, where Unity draws it in the
		/// rectangle.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { Host.Drawn.Add(image); }
	}

	public class GUIStyle { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		static Dictionary<string, int> layers;
		/// <summary>Reads the layer names from TagManager.asset beside the program.</summary>
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
				layers = Regex.Matches(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TagManager.asset")), @"Layer (\d+): *(\S.*?) *\r?$", RegexOptions.Multiline)
					.Cast<Match>().ToDictionary(m => m.Groups[2].Value, m => int.Parse(m.Groups[1].Value));
			int layer;
			return layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
