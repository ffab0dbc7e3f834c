// Stand-in for the Unity 4 engine: legacy Animation (clip states advancing with game time, nothing is moved) and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		/// <summary>
		/// Every clip here is one second long unless set internally, whereas in Unity the length
		/// comes from the clip's curves.
		/// </summary>
		public float length { get; internal set; } = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1;
		public WrapMode wrapMode;
		public float length => clip.length;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }

		internal WrapMode Effective =>
			wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : WrapMode.Once;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		[SerializeField] AnimationClip[] clips = new AnimationClip[0];
		[SerializeField] WrapMode m_WrapMode;
		List<AnimationState> states;
		readonly List<string> queue = new List<string>();

		List<AnimationState> States
		{
			get
			{
				if (states != null) return states;
				states = new List<AnimationState>();
				foreach (AnimationClip c in clips) Add(c);
				Add(clip);
				return states;
			}
		}

		void Add(AnimationClip c)
		{
			if (c != null && this[c.name] == null)
				states.Add(new AnimationState { owner = this, name = c.name, clip = c, wrapMode = c.wrapMode });
		}

		public WrapMode wrapMode
		{
			get => m_WrapMode;
			set { m_WrapMode = value; foreach (AnimationState s in States) s.wrapMode = value; }
		}

		public AnimationState this[string name] => States.Find(s => s.name == name);
		public bool isPlaying => States.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in States) if (s != st) Rewind(s);
			st.enabled = true;
			return true;
		}
		/// <summary>
		/// Both overloads play at once with no blending, and fadeLength is ignored; Unity fades the
		/// weights over fadeLength instead.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);
		public void CrossFade(string animation, float fadeLength) => Play(animation);

		public void PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			else queue.Add(animation);
		}

		public void Stop() { foreach (AnimationState s in States) Rewind(s); queue.Clear(); }
		static void Rewind(AnimationState s) { s.enabled = false; s.time = 0; }

		internal override void OnEnabledChanged(bool on)
		{
			if (!on) Stop();
			else if (playAutomatically && clip != null) Play(clip.name);
		}

		internal void Tick(float dt)
		{
			foreach (AnimationState s in States)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.Effective;
				if ((w == WrapMode.Once || w == WrapMode.Default) && (s.speed >= 0 ? s.time >= s.length : s.time <= 0)) Rewind(s);
			}
			if (queue.Count > 0 && !isPlaying)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				Play(next);
			}
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();
		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys
		{
			get => m_Keys.ToArray();
			set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public void RemoveKey(int index) => m_Keys.RemoveAt(index);
		internal AnimationCurve Clone() => new AnimationCurve(keys) { preWrapMode = preWrapMode, postWrapMode = postWrapMode };

		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0) return 0;
			Keyframe first = m_Keys[0], last = m_Keys[m_Keys.Count - 1];
			float start = first.time, span = last.time - first.time;
			if (span > 0 && (time < start || time > last.time))
			{
				WrapMode w = time < start ? preWrapMode : postWrapMode;
				if (w == WrapMode.Loop) time = start + Mathf.Repeat(time - start, span);
				else if (w == WrapMode.PingPong) time = start + Mathf.PingPong(time - start, span);
			}
			if (time <= start) return first.value;
			if (time >= last.time) return last.value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * k0.outTangent * dt
				+ (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
		}
	}
}
