// Stand-in for the Unity 4 engine: WWW/WWWForm over real HTTP (hosts rewritten by Engine.HostMap) and AndroidJavaClass/AndroidJavaObject that only record calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public sealed class WWW
	{
		/// <summary>
		/// This 5 s limit on every request is added here; Unity's WWW sets no such timeout.
		/// </summary>
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		static readonly List<Task> pending = new List<Task>();
		byte[] m_Bytes = new byte[0];
		volatile bool done;

		public string error { get; private set; }
		public bool isDone => done;
		/// <summary>
		/// Jumps straight from 0 to 1, while Unity reports fractional progress during a download.
		/// </summary>
		public float progress => done ? 1 : 0;
		public string text => done ? Encoding.UTF8.GetString(m_Bytes) : "";

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			Task t = Fetch(Rewrite(url), form);
			lock (pending) pending.Add(t);
		}

		static string Rewrite(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			if (!Engine.HostMap.TryGetValue(u.Host + ":" + u.Port, out string to) && !Engine.HostMap.TryGetValue(u.Host, out to)) return url;
			return u.Scheme + "://" + to + u.PathAndQuery;
		}

		async Task Fetch(string target, WWWForm form)
		{
			try
			{
				using HttpResponseMessage r = await (form == null ? http.GetAsync(target)
					: http.PostAsync(target, new FormUrlEncodedContent(form.fields))).ConfigureAwait(false);
				m_Bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
			done = true;
		}

		// Called at the start of each frame: a request finishes before the next frame (waits up to 5 s).
		internal static void AwaitPending()
		{
			Task[] ts;
			lock (pending) { ts = pending.ToArray(); pending.Clear(); }
			if (ts.Length > 0) Task.WaitAll(ts, TimeSpan.FromSeconds(6));
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal AndroidJavaObject(string className) { this.className = className; }

		void Record(string method, object[] args) =>
			Engine.JavaCalls.Add(className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : System.Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");

		static T Default<T>(string name) =>
			typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(name) : default;

		public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Default<T>(className + "." + methodName); }
		public T GetStatic<T>(string fieldName) => Default<T>(className + "." + fieldName);
		public override string ToString() => className;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
