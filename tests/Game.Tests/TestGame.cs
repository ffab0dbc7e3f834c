using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does (boot scene, then the menu), each time with fresh saved data.
static class TestGame
{
	public static Host Boot()
	{
		Engine.PrefsFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		return Restart();
	}

	// Starts the program again, keeping what was saved.
	public static Host Restart()
	{
		PaymentSdk.answerPaid = false;
		Host host = new Host(TextWriter.Null);
		host.Boot();
		return host;
	}

	public static bool Shown(string panel)
	{
		GameObject go = LTUIManager.instance.GetPanel(panel);
		return go != null && go.activeInHierarchy;
	}
}
