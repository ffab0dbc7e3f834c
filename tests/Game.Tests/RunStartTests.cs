/*
 * Follows a returning player from MainPanel to a running game. StartToIntro clicks StartBtn and
 * GoBtn and samples the loading panel's percentage every 0.1 s until the label goes; the tests
 * then check the boat and riders built for the role and how the intro ends. AssertRunStarted is
 * the shared end state: the game is Running, GameRunPanel is up and the BGM is playing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A run loads with rising progress, plays the intro with the chosen role's boat and starts on skip or by itself.
public class RunStartTests
{
	// From the menu to the intro of a run (a returning player), with the loading panel's percentages as shown.
	static List<int> StartToIntro(Host host)
	{
		PlayerPrefs.SetInt("TutorialDone", 1);
		host.Do("click MainPanel StartBtn");
		Runs.Until(host, () => TestGame.Shown("RolesPanel"), 10);
		host.Do("click RolesPanel GoBtn");
		List<int> progress = new List<int>();
		// Polls until the screen no longer has Progress/label, so a panel that never appears gives
		// an empty list.
		for (string screen; (screen = host.Do("show LoadGameScenePanel")).Contains("Progress/label"); host.Wait(0.1f))
			progress.Add(int.Parse(Regex.Match(screen, "Progress/label: \"([0-9]+)%\"").Groups[1].Value));
		Assert.True(TestGame.Shown("SkipCGPanel"));
		Assert.Equal(GameState.Start, Master.gameState);
		return progress;
	}

	static void AssertRunStarted()
	{
		Assert.Equal(GameState.Running, Master.gameState);
		Assert.True(TestGame.Shown("GameRunPanel"));
		Assert.False(TestGame.Shown("SkipCGPanel"));
		AudioSource music = MusicManager.instance.audio;
		Assert.True(music.isPlaying && music.clip == MusicManager.instance.BGM);
	}

	[Fact]
	public void SkipEndsTheIntroAtOnce()
	{
		Host host = TestGame.Boot();
		List<int> progress = StartToIntro(host);
		Assert.True(progress.Count >= 3 && progress.First() < progress.Last());
		// The percentages must never fall: sorting them must leave the list unchanged.
		Assert.Equal(progress.OrderBy(p => p), progress);

		ShipsControl ship = RowingControl.instance.rowingBoatControl.shipControl;
		Assert.Equal("Boat_1(Clone)", ship.Boat.name);
		Assert.Equal("Player0(Clone)", ship.Player.name);
		Assert.Same(ship.Boat.transform.Find("pos1"), ship.Player.transform.parent.parent);
		Assert.Null(ship.Player2);
		host.Do("click SkipCGPanel SkipBtn");
		AssertRunStarted();
	}

	[Fact]
	public void IntroHandsOverByItselfWithTheRidersOfLevelAndPet()
	{
		Host host = TestGame.Boot();
		// Role 0 at level 4 gets Boat_4. The PetXiaobai item with both show flags adds exactly one
		// Healthy_II, plus Healthy_I on pos3. The finally resets the static flags so that other
		// tests start without them.
		PlayerPrefs.SetInt("RoleLevel0", 4);
		ItemManager.instance.AddItem(ItemID.PetXiaobai, 1);
		Master.showXiaobai = Master.showMonkey = true;
		try { StartToIntro(host); }
		finally { Master.showXiaobai = Master.showMonkey = false; }

		ShipsControl ship = RowingControl.instance.rowingBoatControl.shipControl;
		Assert.Equal("Boat_4(Clone)", ship.Boat.name);
		Assert.Equal("Healthy_II(Clone)", ship.Player2.name);
		Assert.Single(Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>(), g => g.name == "Healthy_II(Clone)");
		Assert.Equal("Healthy_I(Clone)", ship.Player3.name);
		Assert.Same(ship.Boat.transform.Find("pos3"), ship.Player3.transform.parent.parent);
		// Without a skip, the intro still holds at 6 s and hands over within the next 3 s.
		host.Wait(6);
		Assert.Equal(GameState.Start, Master.gameState);
		Runs.Until(host, () => Master.gameState == GameState.Running, 3);
		AssertRunStarted();
		Assert.Equal(humansState.Game, ship.Player3.GetComponent<HumansAnims>().HumansState);
		host.Do("key E");	// a skip after the intro has handed over starts nothing again
		Assert.Equal(1, Runs.Flags.PlayGameNum);
	}
}
