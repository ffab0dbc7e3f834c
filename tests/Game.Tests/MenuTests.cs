/*
 * Boots the game and checks the menu scene, music mute kept across a reboot, help, about, exit,
 * and the daily login reward with its saved day. Menu gathers what the menu tests read: coin and
 * diamond balances, the tip labels on screen, a boot to the roles panel with given items, the last
 * payment request, and PaymentSdk answering paid.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start reaches the menu; the daily login reward.
public class MenuTests
{
	[Fact]
	public void StartReachesTheMenuWithBoatRoleAndMusic()
	{
		Host host = TestGame.Boot();
		Assert.True(TestGame.Shown("MainPanel"));
		Assert.True(TestGame.Shown("SevenDayReward"));
		// At boot, the daily reward is the top panel, above the main panel.
		Assert.Same(LTUIManager.instance.GetPanel("SevenDayReward"), LTUIManager.instance.GetTopPanel());
		Transform boat = GameObject.Find("Start").GetComponent<StartSceneCtrl>().Boat.GetChild(0);
		Assert.Equal("Boat_1(Clone)", boat.name);
		Assert.Equal("Player0(Clone)", boat.Find("pos1").GetChild(0).name);
		AudioSource music = MusicManager.instance.audio;
		Assert.True(music.isPlaying && music.clip == MusicManager.instance.MenuBGM && music.volume == 1);

		host.Do("click MainPanel MusicBtn");
		Assert.True(LTUIInterface.instance.IsMute && music.volume == 0);
		// Mute is kept across a reboot: the music comes back at volume 0.
		host.Boot();
		Assert.Equal(0, MusicManager.instance.audio.volume);
		host.Do("click MainPanel MusicBtn");
		Assert.False(LTUIInterface.instance.IsMute);
		Assert.True(MusicManager.instance.audio.isPlaying && MusicManager.instance.audio.volume == 1);

		host.Do("click MainPanel HelpBtn");
		Assert.Contains("游戏帮助", host.Do("show HelpPanel"));
		host.Do("click HelpPanel CloseBtn");
		AldeniaManager.instance.aldeniaSDK.chanelId = "3000000";
		host.Do("click MainPanel AboutBtn");
		Assert.Contains("Other: \"免责声明:", host.Do("show AboutPanel"));
		host.Do("click MainPanel ExitBtn");
		host.Do("click ExitGamePanel SureBtn");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void DailyRewardGives100ThenNextDay200()
	{
		Host host = TestGame.Boot();
		host.Do("click SevenDayReward OkBtn");
		Assert.False(TestGame.Shown("SevenDayReward"));
		Assert.Equal(100, Menu.Coins);
		Assert.Contains("获得100金币", Menu.Tips());
		// The login day is stored through MD5Code.Encode as the day of the month followed by
		// "_1_1"; Decode reads it back.
		Assert.Equal(DateTime.Now.Day + "_1_1", MD5Code.Decode(PlayerPrefs.GetString("loginDay")));

		host.Boot();	// same day: claimed, not offered again; the coins are kept
		Assert.False(TestGame.Shown("SevenDayReward"));
		Assert.Equal(100, Menu.Coins);

		// Setting the saved day to yesterday makes the next boot offer the reward again, 200 this
		// time: 100 + 200 = 300.
		PlayerPrefs.SetString("loginDay", MD5Code.Encode(DateTime.Now.AddDays(-1).Day + "_1_1"));
		host.Boot();
		host.Do("click SevenDayReward OkBtn");
		Assert.Equal(300, Menu.Coins);
		host.Do("click MainPanel StartBtn");
		host.Wait(1.5f);
		Assert.Contains("Coin/num: \"300\"", host.Do("show RolesPanel"));
	}
}

// What the menu tests share: the player's currency, the tips on screen, the roles panel, paid answers.
static class Menu
{
	public static int Coins { get { return LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Coin); } }
	public static int Diamonds { get { return LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond); } }

	public static string[] Tips()
	{
		// Reads the label text of every AlertItem in the scene, in the order FindObjectsOfType
		// returns them.
		return UnityEngine.Object.FindObjectsOfType(typeof(AlertItem)).Select(a => ((AlertItem)a).GetComponent<UILabel>().text).ToArray();
	}

	// Booted with these items, at the roles panel (the main panel's start button, then the camera zoom).
	public static Host Roles(params int[] itemsAndCounts)
	{
		Host host = TestGame.Boot();
		// Arguments are read as id, count pairs; an odd number of arguments throws on the last id.
		for (int i = 0; i < itemsAndCounts.Length; i += 2) ItemManager.instance.AddItem(itemsAndCounts[i], itemsAndCounts[i + 1]);
		host.Do("click MainPanel StartBtn");
		// The 1.5 s wait covers the camera zoom before the roles panel shows.
		host.Wait(1.5f);
		Assert.True(TestGame.Shown("RolesPanel"));
		return host;
	}

	/// <summary>
	/// Gives 0 when no payment was requested; otherwise it gives the last request's value.
	/// </summary>
	public static int LastPayment { get { return PaymentSdk.Requests.Count == 0 ? 0 : PaymentSdk.Requests[PaymentSdk.Requests.Count - 1]; } }

	// Runs the steps with the billing stand-in answering paid.
	public static void Paid(Action steps)
	{
		// The finally block resets answerPaid even when a step throws, so later steps get the
		// unpaid answer.
		PaymentSdk.answerPaid = true;
		try { steps(); }
		finally { PaymentSdk.answerPaid = false; }
	}
}
