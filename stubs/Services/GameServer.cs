// Stand-in for the game's web server (package list, rank, app log): HTTP on 127.0.0.1, answering from server-data.json and from what it was sent.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public static class GameServer
{
	public static readonly List<string> Requests = new List<string>();
	static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static HttpListener listener;
	static JsonObject data;
	static int port;

	// Starts once per process; later calls return the same port.
	public static int Start()
	{
		lock (Requests)
		{
			if (listener != null) return port;
			string file = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "server-data.json");
			data = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
			return port;
		}
	}

	static void Serve()
	{
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			try { Answer(ctx); }
			catch (System.Exception) { ctx.Response.Abort(); }
		}
	}

	static void Answer(HttpListenerContext ctx)
	{
		string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
		lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + (body.Length > 0 ? " " + body : ""));
		JsonObject reply = new JsonObject { ["status"] = 1 };
		switch (ctx.Request.Url.AbsolutePath)
		{
			case "/bigbear/getPacksList/":
				foreach (KeyValuePair<string, JsonNode> kv in data["packsList"].AsObject()) reply[kv.Key] = kv.Value.DeepClone();
				break;
			case "/bigbear/getAddRank/":
				reply["data"] = Rank(ctx.Request.QueryString["token"]);
				break;
			case "/game/addAppLog":
				reply["type"] = HttpUtility.ParseQueryString(body)["type"];
				break;
			default:
				reply["status"] = 0;
				ctx.Response.StatusCode = 404;
				break;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(Options));
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	// Rows ranked by score; "myrank" is the row of the user the token names, else false.
	static JsonObject Rank(string token)
	{
		JsonObject rank = data["rank"].AsObject();
		JsonArray rows = new JsonArray();
		JsonNode mine = JsonValue.Create(false);
		foreach (JsonNode row in rank["rows"].AsArray().OrderByDescending(r => (int)r["score"]))
		{
			int place = rows.Count + 1;
			rows.Add(new JsonObject { ["uid"] = row["uid"].DeepClone(), ["nickname"] = row["nickname"].DeepClone(), ["score"] = row["score"].DeepClone(), ["rank"] = place });
			if (row["uid"].ToString() == token) mine = new JsonObject { ["score"] = row["score"].DeepClone(), ["rank"] = place };
		}
		return new JsonObject { ["time"] = rank["time"].DeepClone(), ["count"] = rank["players"].DeepClone(), ["images"] = rank["images"].DeepClone(), ["myrank"] = mine, ["rank"] = rows };
	}
}
