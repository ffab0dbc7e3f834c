using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 11: the run's boxes opened into awards at game over, and the day's records.
public class GameOverTests
{
	class Opened : IOpenTresureBox
	{
		public Item[] items;
		public void SendCardToServer() { }
		public void GetItems(Item[] itemArr) { items = itemArr; }
	}

	static Item[] Open()
	{
		Opened ui = new Opened();
		ItemDropMgr.instance.OpenTresureBox(ui);
		return ui.items;
	}

	[Fact]
	public void BoxesOpenIntoTwoAwardsAndACardSlot()
	{
		Host host = Runs.Start(2);
		// the server's table: id -> quantity
		Dictionary<string, int> table = new Dictionary<string, int> {
			{"20", 200}, {"21", 5}, {"1", 1}, {"2", 1}, {"3", 1}, {"51", 1}, {"52", 1}, {"53", 1}, {"54", 2}, {"55", 2} };

		ItemDropMgr.LevelInit();
		Assert.All(Open(), item => Assert.Null(item));

		int cards = 0;
		for (int i = 0; i < 200; i++)
		{
			ItemDropMgr.AddBox();
			ItemDropMgr.AddBox();
			ItemDropMgr.AddBox();
			Item[] items = Open();
			Assert.Equal(0, ItemDropMgr.GetBoxCount());
			Assert.Equal(3, items.Length);
			Assert.Equal(table[items[0].itemId] * 2, items[0].quantity);
			Assert.Equal(table[items[1].itemId], items[1].quantity);
			if (items[2] != null)
			{
				Assert.Contains(items[2].itemId, new[] { "201", "202", "203", "204" });
				cards++;
			}
		}
		Assert.InRange(cards, 30, 90);	// cardRate 30%

		// through the panel: the awards are added to the items
		ItemDropMgr.LevelInit();
		ItemDropMgr.AddBox();
		Runs.Die(host);
		Dictionary<string, int> before = ItemManager.instance.ItemDic.Values.ToDictionary(it => it.itemId, it => it.quantity);
		host.Do("click ResurrectPanel CloseBtn");
		host.Wait(2);
		string panel = host.Do("show GameOverPanel");
		Assert.Contains("Boxes: \"1\"", panel);
		string award = panel.Split('\n').First(l => l.StartsWith("Awards/Label0")).Split('"')[1];
		Item item = ItemManager.instance.ItemDic.Values.First(it => award.StartsWith(it.itemName + "x"));
		Assert.Equal(table[item.itemId], int.Parse(award.Substring(item.itemName.Length + 1)));
		Assert.Equal(before[item.itemId] + table[item.itemId], item.quantity);
	}

	[Fact]
	public void ARevivedRunGetsTheCardAtThePromisedDistance()
	{
		Host host = Runs.Start(2);
		Runs.Die(host);
		host.Do("click ResurrectPanel CloseBtn");
		host.Wait(2);
		Assert.Matches("Continue/Label: \"[0-9]+米后获得卡片,\"", host.Do("show GameOverPanel"));
		int promised = Runs.Flags.acquiredToyCardDistance;
		ItemManager.instance.AddItem(ItemID.Diamond, 10);
		host.Do("click GameOverPanel ResurrectBtn");
		Runs.Until(host, () => Runs.Flags.acquiredToyCard != null, 80);
		Assert.True(Runs.Flags.runDistance >= promised);
		Item card = Runs.Flags.acquiredToyCard;
		Assert.Contains("ToyCard: [sp_kapian" + (int.Parse(card.itemId) - 200) + "]", host.Do("show GameRunPanel"));

		Runs.Die(host);
		host.Do("click ResurrectPanel CloseBtn");
		host.Wait(2);
		Assert.Contains("Awards/Label2: \"" + card.itemName + "x1\"", host.Do("show GameOverPanel"));
		Assert.Equal(1, ItemManager.instance.GetCardTotalNum());
	}

	[Fact]
	public void TheDaysBestScoreAndDistanceAreKept()
	{
		Host host = Runs.Start(3);
		host.Wait(3);
		RankManager rank = RankManager.instance;
		string text = null;
		rank.HandlePlayerScoreOnDie(t => text = t);
		int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
		int distance = LTUIInterface.instance.GetPlayerRunDistance();
		Assert.Equal(score, rank.highestScore);
		Assert.Equal(distance, rank.highestDistance);
		Assert.Equal("[000000]你已经超过了全国[ff0000]43%[-]的玩家。\n距离第一名还差124123积分。", text);

		// the same score is no record: the beat text is worked out from the last answer
		rank.HandlePlayerScoreOnDie(t => text = t);
		Assert.Equal("[000000]恭喜你成功打败全国[ff0000]" + string.Format("{0:f2}", Mathf.Clamp(score / (124123f / 43), 1, 100)) + "%的玩家。", text);
		Assert.False(rank.SaveScore(score));
		Assert.True(rank.SaveScore(score + 1));

		PaymentManager.instance.paymentSdk.isHaveInternet = false;
		rank.HandlePlayerScoreOnDie(t => text = t);
		Assert.Contains("网络不通", text);

		// kept across a restart on the same day, cleared on another day
		TestGame.Restart();
		Assert.Equal(score + 1, RankManager.instance.highestScore);
		Assert.Equal(distance, RankManager.instance.highestDistance);
		PlayerPrefs.SetInt("highestScoreDay", System.DateTime.Now.Day % 28 + 1);
		TestGame.Restart();
		Assert.Equal(0, RankManager.instance.highestScore);
		Assert.Equal(0, RankManager.instance.highestDistance);
	}
}
