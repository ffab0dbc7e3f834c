// Stand-in for the Unity 4 engine: the player loop and the host API (Engine), plus Time, Input, Screen, Application, Debug and GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// Host-facing API of this stand-in (not Unity API): loads scenes, runs frames, feeds input.
	public static class Engine
	{
		public const float FrameTime = 1f / 32;
		public static List<string> Scenes = new List<string>();
		public static List<string> GuiLines = new List<string>();
		public static List<string> JavaCalls = new List<string>();
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested;
		public static int Seed = 12345;
		public static string PrefsFolder = Environment.GetEnvironmentVariable("GAME_PREFS_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "prefs");
		public static RuntimePlatform Platform =
			Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), true, out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Dictionary<string, string> HostMap = ParseHosts(Environment.GetEnvironmentVariable("GAME_HOSTS"));

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Animation> animations = new List<Animation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(float due, int frame, Object obj)> destroys = new List<(float, int, Object)>();
		static readonly List<(float due, int frame, Action action)> posted = new List<(float, int, Action)>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static int pendingLevel = -1;
		internal static AsyncOperation pendingLoad;
		static bool inFrame;

		static Dictionary<string, string> ParseHosts(string s)
		{
			var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string pair in (s ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=');
				if (kv.Length == 2) d[kv[0].Trim()] = kv[1].Trim();
			}
			return d;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects) Kill(go);
			objects.Clear(); behaviours.Clear(); animations.Clear(); coroutines.Clear();
			destroys.Clear(); posted.Clear(); loads.Clear(); GuiLines.Clear(); JavaCalls.Clear();
			pendingLevel = -1; pendingLoad = null; inFrame = false; QuitRequested = false;
			Input.Reset();
			Resources.ClearCache();
			Time.Reset();
			Random.seed = Seed;
			PlayerPrefs.Load();
			Application.loadedLevel = 0;
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = index;
			ViewLoader.LoadScene(Scenes[index]);
		}

		internal static void RequestLevel(int index)
		{
			if (index < 0 || index >= Scenes.Count) { Debug.LogError("Level " + index + " is not in Engine.Scenes"); return; }
			if (inFrame) pendingLevel = index;
			else LoadScene(index);
		}

		public static void Post(Action a, float delay = 0) => posted.Add((Time.time + delay, Time.frameCount, a));
		public static void PressKey(KeyCode k) => Input.queued.Add(k);
		public static void SetTouch(Vector2? pos) => Input.touchPos = pos;

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Step(FrameTime);
		}

		public static void Step(float dt)
		{
			inFrame = true;
			Time.Advance(dt);
			WWW.AwaitPending();
			Input.BeginFrame();
			foreach (var p in posted.ToArray())
				if (Time.frameCount > p.frame && Time.time >= p.due) { posted.Remove(p); Guard(p.action); }
			foreach (AsyncOperation op in loads.ToArray()) op.Tick();

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.started || mb.destroyed || !mb.enabledCalled) continue;
				mb.started = true;
				Messages.Call(mb, "Start");
			}
			ForEachLive("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready()) c.Advance();
			coroutines.RemoveAll(c => c.done);
			foreach (Animation a in animations.ToArray())
				if (!a.destroyed && a.enabledCalled) a.Tick(Time.deltaTime);
			ForEachLive("LateUpdate");
			GuiLines.Clear();
			ForEachLive("OnGUI");

			foreach (var d in destroys.ToArray())
				if (Time.frameCount > d.frame && Time.time >= d.due || d.due <= 0) { destroys.Remove(d); DestroyNow(d.obj); }
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			animations.RemoveAll(a => a.destroyed);
			Input.EndFrame();
			inFrame = false;
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadScene(l); }
			if (pendingLoad != null) { AsyncOperation op = pendingLoad; pendingLoad = null; LoadScene(op.level); op.Finish(); }
		}

		static void ForEachLive(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabledCalled) Messages.Call(mb, method);
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (c is Animation a) animations.Add(a);
		}

		// Makes objects under construction alive: registered, then Awake/OnEnable in hierarchy order.
		internal static void BringAlive(List<GameObject> roots)
		{
			var all = roots.SelectMany(r => r.AllTransforms()).Select(t => t.gameObject).ToList();
			foreach (GameObject go in all) { go.isAsset = false; objects.Add(go); }
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray()) c.Sync();
		}

		internal static void SyncTree(GameObject root)
		{
			if (root.isAsset) return;
			foreach (Transform t in root.AllTransforms())
				foreach (Component c in t.gameObject.components.ToArray()) c.Sync();
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// A component class by name: the game's, the stand-ins' or the engine's.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			foreach (string asm in new[] { "Assembly-CSharp", "NGUI" })
				try { System.Reflection.Assembly.Load(asm); } catch (Exception) { }
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
			}
			return null;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject || owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, name = name, routine = routine };
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && (name == null || c.name == name)) c.done = true;
		}

		// ---- destruction
		internal static void DestroyLater(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add((t <= 0 ? 0 : Time.time + t, Time.frameCount, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (obj is GameObject go)
			{
				go.transform.SetParentRaw(null);
				var all = go.AllTransforms().Select(t => t.gameObject).ToList();
				foreach (GameObject g in all) g.destroying = true;
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) c.Sync();
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, "OnDestroy");
				foreach (GameObject g in all) Kill(g);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c.enabledCalled && c is Behaviour b) b.enabled = false;
				if (c is MonoBehaviour mb) { StopCoroutines(mb, null); if (c.awoken) Messages.Call(mb, "OnDestroy"); }
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		static float m_TimeScale = 1;
		public static float timeScale { get => m_TimeScale; set => m_TimeScale = Math.Max(0, value); }

		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; m_TimeScale = 1; }
		internal static void Advance(float dt)
		{
			deltaTime = dt * m_TimeScale;
			time += deltaTime;
			// realtimeSinceStartup grows by the unscaled step handed to Advance, so it counts
			// simulated frames, unlike Unity, which reads the real wall clock.
			realtimeSinceStartup += dt;
			frameCount++;
		}
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static Vector2? touchPos;
		static Vector2? lastPos;
		static Touch touch;

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// GetKey is true only in the frame a queued key lands, the same as GetKeyDown, unlike
		/// Unity, where GetKey stays true for every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static int touchCount => lastPos.HasValue ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return touch;
		}

		internal static void BeginFrame()
		{
			down.UnionWith(queued);
			queued.Clear();
			if (touchPos.HasValue)
			{
				touch = new Touch { position = touchPos.Value };
			}
			lastPos = touchPos;
		}
		internal static void EndFrame() => down.Clear();
		internal static void Reset() { queued.Clear(); down.Clear(); touchPos = lastPos = null; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 960 by 640 in this stub, unlike Unity, which reports the
		/// actual window or display size.
		/// </summary>
		public static int width => 960;
		public static int height => 640;
	}

	public static class Application
	{
		public static RuntimePlatform platform => Engine.Platform;
		public static int loadedLevel { get; internal set; }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index };
			Engine.loads.Add(op);
			return op;
		}
		/// <summary>
		/// Quit only raises Engine.QuitRequested, and frames keep running until the host stops
		/// calling Step, unlike a Unity standalone player, which shuts down.
		/// </summary>
		public static void Quit() => Engine.QuitRequested = true;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public bool isDone { get; private set; }
		public float progress { get; private set; }

		// Progress rises over a few frames; then the scene swaps at the end of that frame.
		internal void Tick()
		{
			if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
			Engine.loads.Remove(this);
			Engine.pendingLoad = this;
		}

		internal void Finish() { progress = 1; isDone = true; }
		internal static AsyncOperation Done() { var op = new AsyncOperation(); op.Finish(); return op; }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Engine.Log("Warning: " + message);
		public static void LogError(object message) => Engine.Log("Error: " + message);
		public static void LogException(Exception e) => Engine.Log("Exception: " + e);
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; } = new GUISkin();
		/// <summary>
		/// Label only records its text in Engine.GuiLines and draws nothing; the rectangle is
		/// ignored.
		/// </summary>
		public static void Label(Rect position, string text) => Engine.GuiLines.Add(text);
		/// <summary>
		/// Button records its caption and always returns false, unlike Unity, which returns true in
		/// the frame the button is clicked, so no click can reach game code through it.
		/// </summary>
		public static bool Button(Rect position, string text) { Engine.GuiLines.Add(text); return false; }
	}
}
