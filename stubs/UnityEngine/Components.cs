// Stand-in for the Unity 4 engine: Component, Behaviour, MonoBehaviour (lifecycle, messages, coroutines) and the plain built-in components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledCalled;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set => go.name = value; }

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();

		public Animation animation => go.animation;
		public AudioSource audio => go.audio;
		public Camera camera => go.camera;
		public Collider collider => go.collider;

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

		internal virtual bool IsEnabled => true;
		internal virtual void OnEnabledChanged(bool on) { }

		// Brings this component's callbacks in line with its object's activation and enabled state.
		internal void Sync()
		{
			if (destroyed || go == null || go.isAsset) return;
			var mb = this as MonoBehaviour;
			if (!go.activeInHierarchy)
			{
				if (enabledCalled) SetEnabledCalled(false, mb);
				if (mb != null) Engine.StopCoroutines(mb, null);
				return;
			}
			if (!awoken)
			{
				awoken = true;
				Engine.Register(this);
				if (mb != null) Messages.Call(mb, "Awake");
				if (destroyed || !go.activeInHierarchy) { Sync(); return; }
			}
			if (IsEnabled != enabledCalled) SetEnabledCalled(IsEnabled, mb);
		}

		void SetEnabledCalled(bool on, MonoBehaviour mb)
		{
			enabledCalled = on;
			OnEnabledChanged(on);
			if (mb != null) Messages.Call(mb, on ? "OnEnable" : "OnDisable");
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; if (awoken) Sync(); }
		}
		internal override bool IsEnabled => m_Enabled;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r = Messages.Invoke(this, m, value, value != null);
			return r == null ? null : Engine.StartCoroutine(this, (IEnumerator)r, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public static void print(object message) => Debug.Log(message);
	}

	// Finds and calls script methods by name (public or private), as Unity's messages do.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] All(Type t, string name)
		{
			if (cache.TryGetValue((t, name), out MethodInfo[] ms)) return ms;
			var list = new List<MethodInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) list.Add(m);
			return cache[(t, name)] = list.ToArray();
		}

		internal static MethodInfo Find(Type t, string name, bool withArg)
		{
			MethodInfo[] ms = All(t, name);
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == (withArg ? 1 : 0)) return m;
			return ms.Length > 0 ? ms[0] : null;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) return;
			object r = Invoke(mb, m, null, false);
			if (r is IEnumerator e) mb.StartCoroutine(e);
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
		{
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				if (!hasArg)
				{
					Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + "\nCalling function " + m.Name + " with no parameters but the function requires 1.");
					return null;
				}
				args = new[] { Convert(arg, ps[0].ParameterType) };
			}
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": " + e.Message); }
			return null;
		}

		static object Convert(object arg, Type t)
		{
			if (arg == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(arg)) return arg;
			if (t.IsEnum && arg is int i) return Enum.ToObject(t, i);
			if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(t) && !t.IsEnum) return System.Convert.ChangeType(arg, t);
			return arg;
		}

		internal static bool Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			if (go && go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					MethodInfo m = Find(mb.GetType(), name, hasArg);
					if (m == null) continue;
					found = true;
					object r = Invoke(mb, m, arg, hasArg);
					if (r is IEnumerator e) mb.StartCoroutine(e);
				}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return found;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object wait;
		internal int waitFrame;
		internal float waitUntil;
		internal bool done;
		internal Coroutine waiter;

		internal bool Ready()
		{
			if (Time.frameCount <= waitFrame) return false;
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= waitUntil;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		internal void Advance()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || done)
			{
				done = true;
				if (waiter != null && !waiter.done) waiter.Advance();   // a coroutine waiting on this one goes on in the same frame
				return;
			}
			wait = routine.Current;
			waitFrame = Time.frameCount;
			if (wait is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
			else if (wait is IEnumerator inner) wait = Engine.StartCoroutine(owner, inner, null);
			if (wait is Coroutine child) child.waiter = this;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		public Material sharedMaterial;
		bool instanced;
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null) { sharedMaterial = (Material)Object.Instantiate(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// In Unity, reading mesh hands back a copy of the shared mesh for this filter on first
		/// use. This stub returns sharedMesh itself, so any change made through it reaches every
		/// filter that shares that mesh.
		/// </summary>
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.components)
						if (c is Camera cam && cam.enabled && !cam.destroyed)
						{
							if (go.tag == "MainCamera") return cam;
							// When no enabled camera is tagged MainCamera, this stub falls back to
							// the first enabled camera of any tag, whereas Unity's Camera.main
							// gives null in that case.
							first ??= cam;
						}
				}
				return first;
			}
		}

		Rect Pixels => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		float Aspect { get { Rect p = Pixels; return p.height > 0 ? p.width / p.height : 1; } }

		// Plain projection from the camera's position and rotation (scale ignored); z is the distance in front.
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float hh = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (hh == 0) hh = 1e-6f;
			Rect p = Pixels;
			return new Vector3(p.x + (v.x / (hh * Aspect) * 0.5f + 0.5f) * p.width, p.y + (v.y / hh * 0.5f + 0.5f) * p.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Rect p = Pixels;
			float hh = orthographic ? orthographicSize : screen.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = p.width > 0 ? ((screen.x - p.x) / p.width - 0.5f) * 2 : 0, ny = p.height > 0 ? ((screen.y - p.y) / p.height - 0.5f) * 2 : 0;
			return transform.position + transform.rotation * new Vector3(nx * hh * Aspect, ny * hh, screen.z);
		}
	}
}
