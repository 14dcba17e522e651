// Stand-in for UnityEngine's legacy Animation: not Unity. Nothing is posed; each frame the playing states
// advance by deltaTime times speed, wrap, clamp or stop by wrap mode, and send the clip events they pass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public string functionName, stringParameter;
		public float time;
		public SendMessageOptions messageOptions;
		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}

	public class AnimationClip : Object
	{
		public float length;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		/// <summary>
		/// Unity's AnimationClip has no such constructor and a read-only length; here both are set
		/// directly.
		/// </summary>
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		/// <summary>Keeps a copy, so the caller may change and add the same event again.</summary>
		public void AddEvent(AnimationEvent e) { events.Add(e.Copy()); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public float speed = 1, time;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();
		WrapMode mode;

		internal override void Copied()
		{
			states = states.Select(s => (AnimationState)new AnimationState { name = s.name, clip = s.clip, layer = s.layer, speed = s.speed, time = s.time, wrapMode = s.wrapMode, enabled = s.enabled }).ToList();
			queued = new List<AnimationState>();
		}

		public WrapMode wrapMode { get { return mode; } set { mode = value; foreach (var s in states) s.wrapMode = value; } }
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, clip = clip, wrapMode = mode }); }

		/// <summary>Plays the state and stops the others on its layer.</summary>
		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) return false;
			foreach (var o in states) if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// fadeLength is ignored: the state switches at once, where Unity blends over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		/// <summary>The state starts once nothing else plays on its layer.</summary>
		public AnimationState PlayQueued(string name) { var s = this[name]; queued.Add(s); return s; }
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } queued.Clear(); }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }

		internal void Step(float dt)
		{
			foreach (var s in states.Where(s => s.enabled).ToList())
			{
				float t0 = s.time, t1 = t0 + dt * s.speed, len = s.length;
				// PingPong wraps forward like Loop here, where Unity plays it back and forth.
				if (len > 0 && t1 >= len && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong))
					while (t1 >= len) { Fire(s, t0, len); t0 = -1e-6f; t1 -= len; }
				else if (len > 0 && t1 >= len)
				{
					Fire(s, t0, len);
					t0 = t1 = s.wrapMode == WrapMode.ClampForever ? len : 0;
					s.enabled = t1 > 0;
				}
				Fire(s, t0, t1);
				s.time = t1;
			}
			foreach (var q in queued.ToList())
				if (!states.Any(s => s.enabled && s != q && s.layer == q.layer)) { queued.Remove(q); Play(q.name); }
		}

		void Fire(AnimationState s, float from, float to)
		{
			foreach (var e in s.clip.events)
				if (e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, e.stringParameter, e.messageOptions);
		}
	}
}
