/*
 * Plays runs to game over and checks the game-over panel's awards, the SDK-gated box opening on
 * Android, the card promised for a revive, and the day's best score and distance kept in
 * RankManager. Awards are checked against the dropList awards in server-data.json. The Android
 * test restores Engine.Platform in a finally block. Runs supplies the start, the waits and the
 * death, and state is read back through singletons and the panels' text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The run's boxes opened into awards at game over, and the day's records.
public class GameOverTests
{
	[Fact]
	public void TheRunsBoxesOpenIntoTheServersAwardsAtGameOver()
	{
		Host host = Runs.Start(2);
		JsonNode drops = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json")))["packsList"]["dropList"];
		// Each award entry is an [item id, count] pair, keyed here by the id string.
		Dictionary<string, int> table = drops["awards"].AsArray().ToDictionary(a => a[0].ToString(), a => (int)a[1]);
		for (int box = 1; box <= 3; box++)
		{
			// Each box may take up to 120 s to appear, and the count must rise 1, 2, 3.
			Runs.Until(host, () => GameObject.Find("TresureBox(Clone)") != null, 120);
			host.Do("trigger TresureBox");
			Assert.Equal(box, ItemDropMgr.GetBoxCount());
		}
		Runs.Die(host);
		// Quantities are snapshotted before the panel is closed, so that awards credited on
		// closing show as a rise over this snapshot.
		Dictionary<string, int> before = ItemManager.instance.ItemDic.Values.ToDictionary(it => it.itemId, it => it.quantity);
		host.Do("click ResurrectPanel CloseBtn");
		host.Wait(2);
		string panel = host.Do("show GameOverPanel");
		Assert.Contains("Boxes: \"3\"", panel);
		for (int slot = 0; slot < 2; slot++)	// slot 0 opens boxes 1 and 3, slot 1 box 2
		{
			// Takes the label's line and the text between its first pair of quotes: an item name
			// followed by x and a count.
			string award = panel.Split('\n').First(l => l.StartsWith("Awards/Label" + slot)).Split('"')[1];
			Item item = ItemManager.instance.ItemDic.Values.First(it => award.StartsWith(it.itemName + "x"));
			// Slot 0 holds two boxes, so its count is doubled. With an award of 5 in the table,
			// slot 0 shows x10 and slot 1 shows x5.
			int quantity = table[item.itemId] * (2 - slot);
			Assert.Equal(quantity, int.Parse(award.Substring(item.itemName.Length + 1)));
			// The check asks for at least the awarded count on top of the snapshot, not exactly
			// that count.
			Assert.True(item.quantity >= before[item.itemId] + quantity);
		}
		// Game over empties the box count.
		Assert.Equal(0, ItemDropMgr.GetBoxCount());
	}

	[Fact]
	public void OnAndroidTheSdksCardAnswerOpensTheBoxAndThePlayLogIsJson()
	{
		RuntimePlatform platform = Engine.Platform;
		Engine.Platform = RuntimePlatform.Android;
		try
		{
			Host host = Runs.Start(2);
			ItemManager.instance.AddItem(ItemID.Magnet, 1);
			host.Do("click GameRunPanel Props/Magnet");
			Runs.Until(host, () => GameObject.Find("TresureBox(Clone)") != null, 120);
			host.Do("trigger TresureBox");
			Runs.Die(host);
			host.Do("click ResurrectPanel CloseBtn");
			host.Wait(2);
			// On Android, the box's award is requested from the SDK with onGotPuzzlePieceData as
			// the callback.
			Assert.Contains("com.aldenia.gamecenter.sdk.offline.api.SdkAPI.getPuzzlePiecesT(onGotPuzzlePieceData)", Engine.JavaCalls);
			Assert.DoesNotContain("Awards/Label0", host.Do("show GameOverPanel"));	// the box waits for the SDK's answer
			GameObject.Find("AldeniaManager").SendMessage("onGotPuzzlePieceData", "{\"status\":1,\"data\":1}");	// the SDK's answer
			host.Wait(2);
			Assert.Matches("Awards/Label0: \".+x[0-9]+\"", host.Do("show GameOverPanel"));

			host.Do("click GameOverPanel RestartBtn");
			string call = Engine.JavaCalls.Last(c => c.Contains("addRechargeLogT({\"logid\":\"1\""));
			// The call text wraps the JSON in the method name and a trailing ", )", so only the
			// part from the first '{' to the last '}' is parsed.
			JsonNode log = JsonNode.Parse(call.Substring(call.IndexOf('{'), call.LastIndexOf('}') - call.IndexOf('{') + 1));
			Assert.Equal("1_1", log["itemCosts"][0].ToString());
		}
		finally
		{
			Engine.Platform = platform;
		}
	}

	[Fact]
	public void ARevivedRunGetsTheCardAtThePromisedDistanceOncePerPromise()
	{
		Host host = Runs.Start(2);
		// One card short of randomCardNum, so the game-over panel promises a card at a distance.
		ItemManager.instance.AddItem(ItemID.ToyCard1, ItemDropMgr.instance.randomCardNum - 1);
		Runs.Die(host);
		host.Do("click ResurrectPanel CloseBtn");
		host.Wait(2);
		Assert.Matches("Continue/Label: \"[0-9]+米后获得卡片,\"", host.Do("show GameOverPanel"));
		int promised = Runs.Flags.acquiredToyCardDistance;
		ItemManager.instance.AddItem(ItemID.Diamond, 20);
		// The added diamonds let the revive go through.
		host.Do("click GameOverPanel ResurrectBtn");
		// The card may take up to 80 s, and it must come no earlier than the promised distance.
		Runs.Until(host, () => Runs.Flags.acquiredToyCard != null, 80);
		Assert.True(Runs.Flags.runDistance >= promised);
		Item card = Runs.Flags.acquiredToyCard;
		// The card's sprite number is its item id minus 200: id "203" shows sp_kapian3.
		Assert.Contains("ToyCard: [sp_kapian" + (int.Parse(card.itemId) - 200) + "]", host.Do("show GameRunPanel"));

		Runs.Die(host);
		host.Do("click ResurrectPanel CloseBtn");
		host.Wait(2);
		string panel = host.Do("show GameOverPanel");
		Assert.Contains("Awards/Label2: \"" + card.itemName + "x1\"", panel);
		// The awarded card brings the held total up to randomCardNum.
		Assert.Equal(ItemDropMgr.instance.randomCardNum, ItemManager.instance.GetCardTotalNum());
		Assert.Contains("Continue/Label2: \"继续游戏有几率获得更多卡片!\"", panel);	// all cards held: no new promise
		host.Do("click GameOverPanel ResurrectBtn");
		host.Wait(5);
		Assert.Equal(GameState.Running, Master.gameState);
		// A revive with no promise gives no card within 5 s.
		Assert.Null(Runs.Flags.acquiredToyCard);
	}

	[Fact]
	public void TheDaysBestScoreAndDistanceAreKept()
	{
		Host host = Runs.Start(3);
		host.Wait(3);
		RankManager rank = RankManager.instance;
		string text = null;
		// The first call is a record, so the best score and distance take this run's values, and
		// the text comes from the server's answer.
		rank.HandlePlayerScoreOnDie(t => text = t);
		int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
		int distance = LTUIInterface.instance.GetPlayerRunDistance();
		Assert.Equal(score, rank.highestScore);
		Assert.Equal(distance, rank.highestDistance);
		Assert.Equal("[000000]你已经超过了全国[ff0000]43%[-]的玩家。\n距离第一名还差124123积分。", text);

		// the same score is no record: the beat text is worked out from the last answer
		rank.HandlePlayerScoreOnDie(t => text = t);
		// The beat percent is the score divided by the points per percent of the last answer
		// (124123 / 43, about 2886.6). It is clamped to 1..100 and shown with two decimals, so a
		// score of 2887 gives 1.00.
		Assert.Equal("[000000]恭喜你成功打败全国[ff0000]" + string.Format("{0:f2}", Mathf.Clamp(score / (124123f / 43), 1, 100)) + "%的玩家。", text);
		// SaveScore reports a record only for a score above the kept best.
		Assert.False(rank.SaveScore(score));
		Assert.True(rank.SaveScore(score + 1));

		// Without internet, the text becomes the network message.
		PaymentManager.instance.paymentSdk.isHaveInternet = false;
		rank.HandlePlayerScoreOnDie(t => text = t);
		Assert.Contains("网络不通", text);

		// kept across a restart on the same day, cleared on another day
		TestGame.Restart();
		Assert.Equal(score + 1, RankManager.instance.highestScore);
		Assert.Equal(distance, RankManager.instance.highestDistance);
		// Day % 28 + 1 never equals today's day (28 gives 1, 27 gives 28, 31 gives 4), so the
		// saved best reads as coming from another day.
		PlayerPrefs.SetInt("highestScoreDay", System.DateTime.Now.Day % 28 + 1);
		TestGame.Restart();
		Assert.Equal(0, RankManager.instance.highestScore);
		Assert.Equal(0, RankManager.instance.highestDistance);
	}
}
