// The example host: plays the engine's part for the game (scenes, frames at a fixed step, typed input, the log).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game without a player: Boot resets the engine, points a user-server address at a
/// locally started game server, registers the three scenes, loads the first one and steps frames
/// until MainPanel shows. Do then takes one typed command, hands it to a handler that acts on the
/// NGUI objects, the touch state or the engine, and steps one more frame. Do returns every line
/// printed during that call, including engine log lines. Print writes each line both to the output
/// and to a buffer that Do clears at the start of each call. Boot must run before Do.
/// </summary>
public class Host
{
	/// <summary>
	/// Printed for an unknown command, a wrong argument count or an unparsable number.
	/// </summary>
	const string Usage = "usage: click <Panel> <button> | key <KeyCode> | swipe left|right | trigger <object> | type <Panel> <object> <text> | wait <seconds> | show <Panel>|GUI | quit";
	public bool Quiet;
	readonly TextWriter output;
	/// <summary>
	/// Holds only the lines of the current Do call, which is what Do returns.
	/// </summary>
	StringBuilder printed = new StringBuilder();

	public Host(TextWriter output) { this.output = output; }

	public void Boot()
	{
		Engine.Reset();
		// Engine log lines go through Print so they appear in Do's result; Quiet drops them from
		// both the output and the result.
		Engine.Log = line => { if (!Quiet) Print(line); };
		// The value returned by GameServer.Start is appended after the colon as the local
		// address's port.
		Engine.HostMap["users.example:8100"] = "127.0.0.1:" + GameServer.Start();
		Engine.Scenes.Clear();
		foreach (string scene in new[] { "boot", "menu", "game" })
			Engine.Scenes.Add(Path.Combine(AppContext.BaseDirectory, "scenes", scene + ".view"));
		Engine.LoadScene(0);
		// The panel is checked before each step, so stepping stops on the first frame it shows,
		// after at most 60 simulated seconds.
		for (float t = 0f; t < 60f && !Shown(Panel("MainPanel")); t += Engine.FrameTime) Engine.Step(Engine.FrameTime);
		if (!Shown(Panel("MainPanel"))) Print("MainPanel did not show within 60 s");
	}

	public void Wait(float seconds) { Engine.Run(seconds); }

	public string Do(string commandLine)
	{
		printed.Clear();
		// The split stops at four parts, so the text of type keeps its spaces: "type P f hello
		// world" gives a[3] = "hello world".
		string[] a = commandLine.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		float seconds;
		// A blank line becomes "", which falls to default and prints the usage.
		switch (a.Length > 0 ? a[0] : "")
		{
			case "click" when a.Length == 3: Click(a[1], a[2]); break;
			case "key" when a.Length == 2: Key(a[1]); break;
			case "swipe" when a.Length == 2 && (a[1] == "left" || a[1] == "right"): Swipe(a[1] == "left" ? -1 : 1); break;
			case "trigger" when a.Length == 2: Trigger(a[1]); break;
			case "type" when a.Length == 4: Type(a[1], a[2], a[3]); break;
			// The invariant culture makes "0.5" parse the same in every locale.
			case "wait" when a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds): Wait(seconds); break;
			case "show" when a.Length == 2: Show(a[1]); break;
			// Does nothing here, but still gets Do's frame step below.
			case "quit": break;
			default: Print(Usage); break;
		}
		// Each command, even a refused one, is followed by one frame, so callbacks posted to the
		// engine can run before the result is returned.
		Engine.Step(Engine.FrameTime);
		return printed.ToString();
	}

	void Print(string line)
	{
		output.WriteLine(line);
		printed.AppendLine(line);
	}

	static GameObject Panel(string name) { return LTUIManager.instance != null ? LTUIManager.instance.GetPanel(name) : null; }

	static bool Shown(GameObject panel) { return panel != null && panel.activeInHierarchy; }

	/// <summary>
	/// Searches depth first in child order, inactive children included, and returns the first
	/// match.
	/// </summary>
	static Transform Descendant(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform found = t.GetChild(i).name == name ? t.GetChild(i) : Descendant(t.GetChild(i), name);
			if (found != null) return found;
		}
		return null;
	}

	// A touch on a button of the shown panel: NGUI sends the button OnClick, and its UIButtonMessage delivers what it is wired to.
	void Click(string panelName, string buttonName)
	{
		GameObject panel = Panel(panelName);
		if (!Shown(panel)) { Print(panelName + " is not shown"); return; }
		Transform button = Button(panel.transform, buttonName, "");
		if (button == null) { Print(buttonName + " is not a button of " + panelName); return; }
		// A button without a UIButton counts as enabled.
		if (button.GetComponent<UIButton>() != null && !button.GetComponent<UIButton>().isEnabled) { Print(buttonName + " is disabled"); return; }
		button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// An active button below t, by its name or its path below the panel (as show lists it).
	static Transform Button(Transform t, string name, string path)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			// Skips an inactive child and everything below it.
			if (!child.gameObject.activeSelf) continue;
			string childPath = path + child.name;
			// Matches either the bare name or the slash path, e.g. "Hearts/heart3"; an object
			// without UIButtonMessage does not match, but the search still goes on below it.
			if ((child.name == name || childPath == name) && child.GetComponent<UIButtonMessage>() != null) return child;
			Transform found = Button(child, name, childPath + "/");
			if (found != null) return found;
		}
		return null;
	}

	void Key(string name)
	{
		KeyCode key;
		// Case-insensitive, so "space" and "Space" both work.
		if (Enum.TryParse(name, true, out key)) Engine.PressKey(key);
		else Print("no key " + name);
	}

	// A finger moving 60 px sideways over 3 frames (left: x 600 to 540), then lifted for 2 frames (the last is Do's).
	void Swipe(int direction)
	{
		for (int i = 0; i < 3; i++)
		{
			Engine.SetTouch(new Vector2(600 + direction * 30 * i, Screen.height / 2f));
			Engine.Step(Engine.FrameTime);
		}
		// A null touch lifts the finger.
		Engine.SetTouch(null);
		Engine.Step(Engine.FrameTime);
	}

	// The boat touches the nearest active object named so (objects with a collider first); both sides get OnTriggerEnter.
	void Trigger(string text)
	{
		GameObject[] all = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.activeInHierarchy).ToArray();
		Collider boat = all.Where(g => g.tag == "Player").Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null);
		if (boat == null) { Print("no boat"); return; }
		GameObject target = all
			.Where(g => g != boat.gameObject && g.name.Replace("(Clone)", "").StartsWith(text, StringComparison.OrdinalIgnoreCase))
			.OrderBy(g => g.GetComponent<Collider>() == null)
			.ThenBy(g => Vector3.Distance(g.transform.position, boat.transform.position))
			.FirstOrDefault();
		if (target == null) { Print("no " + text + " to touch"); return; }
		Print("the boat touches " + target.name);
		target.SendMessage("OnTriggerEnter", boat, SendMessageOptions.DontRequireReceiver);
		// The target's collider may be null if the target has none.
		boat.gameObject.SendMessage("OnTriggerEnter", target.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
	}

	// Typed text: what an NGUI input writes into its label.
	void Type(string panelName, string objectName, string text)
	{
		GameObject panel = Panel(panelName);
		if (!Shown(panel)) { Print(panelName + " is not shown"); return; }
		Transform field = Descendant(panel.transform, objectName);
		UILabel label = field != null ? field.GetComponentInChildren<UILabel>() : null;
		if (label == null) { Print(panelName + " has no text field " + objectName); return; }
		label.text = text;
	}

	// The screen: the panel's active, visible labels and sprites, by path below the panel; for another object, where it stands.
	void Show(string panelName)
	{
		if (panelName == "GUI") { foreach (string line in Engine.GuiLines) Print(line); return; }
		GameObject panel = Panel(panelName);
		// A name that is not a panel is looked up as a scene object instead.
		GameObject other = panel == null ? GameObject.Find(panelName) : null;
		if (other != null) { Print(panelName + " at " + other.transform.localPosition); return; }
		if (!Shown(panel)) { Print(panelName + " is not shown"); return; }
		List(panel.transform, "");
	}

	void List(Transform t, string path)
	{
		// The panel itself is printed by its own name; everything below it is printed by its path
		// under the panel, in the form that click accepts.
		string name = path.Length == 0 ? t.name : path;
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.enabled && label.alpha > 0f && !string.IsNullOrEmpty(label.text)) Print(name + ": \"" + label.text + "\"");
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && sprite.alpha > 0f && !string.IsNullOrEmpty(sprite.spriteName)) Print(name + ": [" + sprite.spriteName + "]");
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			// Inactive subtrees are skipped, the same as in Button, so each listed path is one
			// that Button can find.
			if (child.gameObject.activeSelf) List(child, path.Length == 0 ? child.name : path + "/" + child.name);
		}
	}
}
