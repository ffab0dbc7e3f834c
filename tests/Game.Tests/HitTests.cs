/*
 * Plays runs started through Runs and checks hits, shields, death, reviving with diamonds, game
 * over, pause and going back to the menu, using typed commands and panel text. Runs starts a run
 * at a role level that sets the hearts and polls with Until. It hits or kills the boat by
 * triggering the nearest obstacle ahead, and its Flags reads the boat's PlayerFlags. Coin balances
 * are compared before and after leaving a run, which shows the run's coins are credited only then.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A hit, death and revive, game over, pause and back to menu, as typed commands in a run.
public class HitTests
{
	[Fact]
	public void HitEmptiesAHeartUnlessShielded()
	{
		// Level 3 gives three hearts; one hit empties the third and plays the hurt clip once.
		Host host = Runs.Start(3);
		int hurt = Runs.Played(MusicManager.instance.audio, MusicManager.instance.hurt);
		Runs.Hit(host);
		Assert.Contains("Hearts/heart3: [xr_kongxin]", host.Do("show GameRunPanel"));
		Assert.Equal(hurt + 1, Runs.Played(MusicManager.instance.audio, MusicManager.instance.hurt));

		// The shield takes the next hit, so the second heart stays full and the run goes on.
		ItemManager.instance.AddItem(ItemID.Shield, 1);
		host.Do("click GameRunPanel Shield");
		Runs.Hit(host);
		Assert.Contains("Hearts/heart2: [xr_manxin]", host.Do("show GameRunPanel"));
		Assert.Equal(GameState.Running, Master.gameState);
	}

	[Fact]
	public void DeathStopsTheRunAndDiamondsRevive()
	{
		// Level 1 has a single heart, so one hit ends the run.
		Host host = Runs.Start(1);
		host.Wait(3);
		Runs.Hit(host);
		float distance = Runs.Flags.runDistance;
		// Distance stays frozen for the two seconds after death.
		host.Wait(2);
		Assert.Equal(distance, Runs.Flags.runDistance);
		string panel = host.Do("show ResurrectPanel");
		Assert.Contains("Score: \"" + LTUIInterface.instance.GetPlayerRunScore() + "\"", panel);
		Assert.Contains("Mission/Info/Target: [sw_xb]", panel);

		// without diamonds: the buy tip, or the payment that is refused; the panel stays
		host.Do("click ResurrectPanel ResurrectBtn");
		Assert.True(TestGame.Shown("BuyDiamondTipOnResurrection6Panel"));
		LTUIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel", false);
		AldeniaManager.instance.aldeniaSDK.chargePercent = 0;
		host.Do("click ResurrectPanel ResurrectBtn");
		host.Wait(1);
		Assert.True(TestGame.Shown("ResurrectPanel"));

		// Ten diamonds pay for the revive exactly, leaving 0, and the heart is refilled.
		ItemManager.instance.AddItem(ItemID.Diamond, 10);
		host.Do("click ResurrectPanel ResurrectBtn");
		Assert.Equal(0, LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond));
		Assert.False(TestGame.Shown("ResurrectPanel"));
		Assert.Contains("Hearts/heart1: [xr_manxin]", host.Do("show GameRunPanel"));
		host.Wait(1);
		Assert.True(Runs.Flags.runDistance > distance);
	}

	[Fact]
	public void GameOverShowsTheRunAndCreditsTheCoins()
	{
		Host host = Runs.Start(2);
		host.Do("trigger coin");
		host.Do("trigger coin");
		host.Do("trigger coin");
		int coins = LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Coin);
		Runs.Die(host);
		host.Do("click ResurrectPanel CloseBtn");
		string panel = host.Do("show GameOverPanel");
		Assert.Contains("Coin: \"3\"", panel);
		Assert.Contains("Boxes: \"0\"", panel);
		Assert.Contains("Score: \"" + LTUIInterface.instance.GetPlayerRunScoreWithAdd() + "\"", panel);
		Assert.Matches("Time: \"00:00:[0-9]{2}\"", panel);

		host.Do("click GameOverPanel RestartBtn");
		host.Wait(4);
		// Restart loads scene 1 at the roles panel, and only then are the three run coins added to
		// the balance.
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(TestGame.Shown("RolesPanel"));
		Assert.Equal(coins + 3, LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Coin));
	}

	[Fact]
	public void PauseStopsTheRunAndBackToMenuKeepsTheCoins()
	{
		Host host = Runs.Start(3);
		host.Do("trigger coin");
		host.Do("click GameRunPanel PauseBtn");
		// Pausing freezes the distance; resuming moves it again.
		float distance = Runs.Flags.runDistance;
		host.Wait(2);
		Assert.Equal(distance, Runs.Flags.runDistance);
		host.Do("click GamePausePanel ResumeBtn");
		host.Wait(1);
		Assert.True(Runs.Flags.runDistance > distance);

		int coins = LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Coin);
		host.Do("click GameRunPanel PauseBtn");
		host.Do("click GamePausePanel BackMenuBtn");
		host.Do("click BackMainPanel ConfirmBtn");
		host.Wait(3);
		Assert.True(TestGame.Shown("MainPanel"));
		// Leaving through the pause menu still credits the one coin picked up.
		Assert.Equal(coins + 1, LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Coin));
	}
}

// A run started from the menu as a player would: no tutorial, role 0 at the given level (its hearts), intro skipped.
static class Runs
{
	public static PlayerFlags Flags { get { return RowingControl.instance.playerFlags; } }

	public static Host Start(int level)
	{
		Host host = TestGame.Boot();
		// The prefs are set before StartBtn is clicked, so the run starts with them.
		PlayerPrefs.SetInt("TutorialDone", 1);
		PlayerPrefs.SetInt("RoleLevel0", level);
		host.Do("click MainPanel StartBtn");
		Until(host, () => TestGame.Shown("RolesPanel"), 10);
		host.Do("click RolesPanel GoBtn");
		Until(host, () => TestGame.Shown("SkipCGPanel"), 60);
		host.Do("click SkipCGPanel SkipBtn");
		Assert.Equal(GameState.Running, Master.gameState);
		return host;
	}

	public static void Until(Host host, Func<bool> done, float seconds)
	{
		// Polls in 0.25 s steps for at most the given seconds, then asserts once more so a timeout
		// fails; 3 s allows 12 waits.
		for (float t = 0; t < seconds && !done(); t += 0.25f) host.Wait(0.25f);
		Assert.True(done());
	}

	public static int Played(AudioSource source, AudioClip clip)
	{
		// Counts how often the clip was played as a one-shot on the source.
		return source.oneShots.Count(c => c == clip);
	}

	// The boat touches the nearest obstacle ahead of it.
	public static void Hit(Host host)
	{
		Transform boat = RowingControl.instance.rowingBoatControl.transform;
		// Only active obstacles with a greater z than the boat count; First throws when none is
		// ahead.
		GameObject obstacle = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>()
			.Where(g => g.activeInHierarchy && g.tag == "Obstacle" && g.transform.position.z > boat.position.z)
			.OrderBy(g => g.transform.position.z).First();
		host.Do("trigger " + obstacle.name.Replace("(Clone)", ""));
	}

	// Hits until the last heart is gone, then waits for the resurrect panel.
	public static void Die(Host host)
	{
		while (Healthy.instance.HealthyValue > 0) Hit(host);
		// The panel must show within 3 s of the last heart going.
		Until(host, () => TestGame.Shown("ResurrectPanel"), 3);
	}
}
