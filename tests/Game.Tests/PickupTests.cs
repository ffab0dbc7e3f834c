/*
 * Drives runs through a Host and checks what each pickup does to the run's state. Coins, food and
 * boxes raise the run's coins, box count and score, while the magnet, shield and ride power-ups
 * run on PowerupManager timers that stop while the game is paused. Each test starts a run through
 * Start, which passes item/count pairs to Menu.Roles and skips the intro. The test then places or
 * triggers pickups and waits in game seconds. Ride items appear only once beatBossCount is set,
 * and they are tied to PowerupManager.passedRoadCount. Using a prop with none in stock goes
 * through diamonds, a diamond prompt or a payment request.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Coins, food, boxes, power-ups and ride items in a run; the power-up timing and the buy branches.
public class PickupTests
{
	static PowerupManager Power { get { return PowerupManager.instance; } }
	/// <summary>
	/// Coins collected in the current run. The coin tests read this value both directly and through
	/// the GameRunPanel label.
	/// </summary>
	static int RoundCoins { get { return Runs.Flags.singleRoundCoin; } }

	// A run of a returning player who holds these items (id, count, ...), past its intro.
	static Host Start(params int[] itemsAndCounts)
	{
		// TutorialDone is set before GoBtn so that the run takes the returning-player path with
		// the SkipCGPanel intro this helper waits for. The wait gives up after 60 seconds.
		Host host = Menu.Roles(itemsAndCounts);
		PlayerPrefs.SetInt("TutorialDone", 1);
		host.Do("click RolesPanel GoBtn");
		Runs.Until(host, () => TestGame.Shown("SkipCGPanel"), 60);
		host.Do("click SkipCGPanel SkipBtn");
		return host;
	}

	// Puts a pickup just ahead of the boat, where a road's spawner would have laid it.
	static void PlaceAhead(GameObject item)
	{
		// Five units along the boat's forward axis keeps the item ahead of the boat, so a later
		// trigger finds it active.
		Transform boat = RowingControl.instance.rowingBoatControl.Child;
		item.transform.position = boat.position + boat.forward * 5;
		item.SetActive(true);
	}

	[Fact]
	public void CoinsAddOneEachOrTwoWithDoubleCoin()
	{
		Host host = Start();
		for (int i = 0; i < 3; i++) Assert.Contains("touches coin", host.Do("trigger coin"));
		Assert.Equal(3, RoundCoins);
		Assert.Contains("Top/Coin/num: \"3\"", host.Do("show GameRunPanel"));
		Assert.Equal(MusicManager.instance.coin, LTUIManager.instance.audio.oneShots.Last());

		// With DoubleCoin held, each coin counts twice, so three triggers show 6. No
		// UseGamePropsPanel offer appears at the start of the run.
		host = Start((int)ItemID.DoubleCoin, 1);
		Assert.False(TestGame.Shown("UseGamePropsPanel"));
		for (int i = 0; i < 3; i++) host.Do("trigger coin");
		Assert.Contains("Top/Coin/num: \"6\"", host.Do("show GameRunPanel"));
	}

	[Fact]
	public void FoodAddsFiftyAfterItsFlight()
	{
		Host host = Start();
		PlaceAhead(AssetManager.instance.GetHanBao());
		host.Do("trigger HanBao");
		// The food's coins arrive only after its flight: there are none right after the trigger,
		// then exactly 50 within ten seconds.
		Assert.Equal(0, RoundCoins);
		Runs.Until(host, () => RoundCoins == 50, 10);
	}

	[Fact]
	public void BoxRaisesTheBoxCountAndTheScoreBy100()
	{
		Host host = Start();
		PlaceAhead(AssetManager.instance.GetTresureBox());
		// Distance feeds the score every frame, so the test compares score minus distance before
		// and after. The box must raise that gap by exactly 100, to two decimals.
		float bonus = Runs.Flags.runScore - Runs.Flags.runDistance;
		host.Do("trigger TresureBox");
		Assert.Equal(1, ItemDropMgr.GetBoxCount());
		Assert.Equal(bonus + 100, Runs.Flags.runScore - Runs.Flags.runDistance, 2);
		host.Wait(5);
		Assert.Contains("Top/Box/num: \"1\"", host.Do("show GameRunPanel"));
	}

	[Fact]
	public void MagnetFromStockDrawsCoinsUntilItRunsOut()
	{
		Host host = Start((int)ItemID.Magnet, 1);
		host.Do("click GameRunPanel Magnet");
		Assert.Contains("Props/Magnet/num: \"0\"", host.Do("show GameRunPanel"));
		// Using the one magnet in stock drops the count to 0 and starts a nearly full timer. Coins
		// are drawn in during the next 9 s, and at 10.1 s both the timer and the cooldown icon
		// read 0.
		Assert.True(Power.MagnetDurationPercent() > 0.95f);
		host.Wait(9);
		Assert.True(RoundCoins > 0);
		host.Wait(1.1f);
		Assert.Equal(0, Power.MagnetDurationPercent());
		Assert.Equal(0, LTUIManager.instance.GetPanel("GameRunPanel").GetComponent<GameRunUI>().MagnetCDIcon.fillAmount);
	}

	[Fact]
	public void RideItemsComeOnEveryThirdRoadOnceABossIsBeaten()
	{
		Host host = Start();
		// Before any boss is beaten, no ride road is passed even after 30 s. Setting beatBossCount
		// turns ride roads on, and the road found must come when passedRoadCount is a multiple of
		// 3.
		host.Wait(30);
		Assert.Equal(0, Power.passedRoadCount);
		Runs.Flags.beatBossCount = 1;
		DriverProp road = null;
		Runs.Until(host, () => (road = Object.FindObjectsOfType(typeof(DriverProp)).Cast<DriverProp>()
			.FirstOrDefault(p => p.curDraiverItemObj != null && p.curDraiverItemObj.activeInHierarchy)) != null, 60);
		Assert.Equal(0, Power.passedRoadCount % 3);
		float speed = RowingControl.instance.rowingBoatControl.GetBoatSpeed();
		// Spawned copies carry a (Clone) suffix, which is stripped to get the name the trigger
		// command matches. Riding then multiplies the boat speed by 1.6.
		Assert.Contains("touches", host.Do("trigger " + road.curDraiverItemObj.name.Replace("(Clone)", "")));
		Assert.True(Power.RideSharkDurationPercent() > 0.9f);
		Assert.Equal(speed * 1.6f, RowingControl.instance.rowingBoatControl.GetBoatSpeed(), 2);
		Assert.Equal(1, Power.powerUpItemNum);
		Assert.Contains(road.curItemType == PowerUpItemType.Shark ? "SharkPanel/1: [yx_shayutou]" : "SharkPanel/1: [yx_haituntou]", host.Do("show GameRunPanel"));
		Assert.Equal(humansState.RideShark, RowingControl.instance.healthy.Anim_01.HumansState);
	}

	[Fact]
	public void RoadsInThePoolWakeOnlyWhenLaidAcrossAThemeChange()
	{
		Host host = Start();
		List<DriverProp> awake = AwakeRideRoads();
		int laid = 0, theme = AssetManager.instance.SceneId;
		Runs.Flags.beatBossCount = 1;
		Runs.Until(host, () =>
		{
			List<DriverProp> now = AwakeRideRoads();
			// Each poll counts as newly laid the DriverProps not seen in the previous poll. The
			// loop ends once the theme has changed and more than passedRoadCount % 3 + 3 roads
			// have been laid, and every road laid must then be counted as passed.
			laid += now.Count(p => !awake.Contains(p));
			awake = now;
			return AssetManager.instance.SceneId != theme && laid > Power.passedRoadCount % 3 + 3;
		}, 400);
		Assert.Equal(laid, Power.passedRoadCount);
		Assert.All(awake.Where(p => p.curDraiverItemObj != null && p.curDraiverItemObj.activeInHierarchy),
			p => Assert.Equal(1, p.transform.childCount));
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so this lists the ride roads currently awake.
	/// </summary>
	static List<DriverProp> AwakeRideRoads()
	{
		return Object.FindObjectsOfType(typeof(DriverProp)).Cast<DriverProp>().ToList();
	}

	[Fact]
	public void PowerUpsRunOutInTheirTimeButNotWhilePaused()
	{
		Host host = Start((int)ItemID.Magnet, 1, (int)ItemID.Shield, 1, (int)ItemID.RideShard, 1);
		host.Do("click GameRunPanel Magnet");
		host.Do("click GameRunPanel Shield");
		host.Do("click GameRunPanel RideShark");
		host.Wait(3);
		// After 3 unpaused seconds the ride reads 0.5 and the magnet and shield read 0.7, which
		// fits a ride of about 6 s and about 10 s for the other two. The 5 paused seconds must not
		// count, so at 6.2 s the ride is over, and by 10.2 s all three are.
		Assert.Equal(0.5f, Power.RideSharkDurationPercent(), 1);
		host.Do("click GameRunPanel PauseBtn");
		host.Wait(5);
		Assert.Equal(0.7f, Power.MagnetDurationPercent(), 1);
		Assert.Equal(0.7f, Power.ShieldDurationPercent(), 1);
		host.Do("click GamePausePanel ResumeBtn");
		host.Wait(3.2f);
		Assert.Equal(0, Power.RideSharkDurationPercent());
		Assert.Equal(humansState.Game, RowingControl.instance.healthy.Anim_01.HumansState);
		Assert.True(Power.ShieldDurationPercent() > 0);
		host.Wait(4);
		Assert.Equal(0, Power.ShieldDurationPercent());
		Assert.Equal(0, Power.MagnetDurationPercent());
	}

	[Fact]
	public void BuyingAPropWithoutStockTakesDiamondsOrPromptsAndPauses()
	{
		Host host = Start((int)ItemID.Diamond, 20);
		// With no shields in stock, the button spends Menu.Diamonds down to 0, leaves the shield
		// count at 3 and starts a shield.
		host.Do("click GameRunPanel Shield");
		Assert.Equal(0, Menu.Diamonds);
		Assert.Equal(3, LTUIInterface.instance.GetPropNum(PropType.Shield));
		Assert.True(Power.ShieldDurationPercent() > 0.95f);

		host.Do("click GameRunPanel Magnet");
		// With nothing left to pay with, the magnet brings up the diamond prompt and pauses the
		// run. A paid answer resumes the run with 3 magnets and the magnet on.
		Assert.True(TestGame.Shown("BuyDiamondAlertView"));
		Assert.Equal(GameState.Pause, Master.gameState);
		Menu.Paid(() => { host.Do("click BuyDiamondAlertView OkBtn"); host.Wait(0.5f); });
		Assert.Equal(GameState.Running, Master.gameState);
		Assert.Equal(3, LTUIInterface.instance.GetPropNum(PropType.Magnet));
		Assert.True(Power.MagnetDurationPercent() > 0.9f);

		Assert.True(TestGame.Shown("UseGamePropsPanel"));
		// The DoubleCoin offer sends its charge. PaymentSdk answers unpaid here, so the run
		// resumes without double coins.
		host.Do("click UseGamePropsPanel DoubleCoinBtn");
		Assert.Equal((int)ChargeID.DoubleCoin, Menu.LastPayment);
		host.Wait(0.5f);
		Assert.Equal(GameState.Running, Master.gameState);
		Assert.False(Runs.Flags.isDoubleCoin);
	}
}
