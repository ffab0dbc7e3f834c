/*
 * Drives the activity panel, code exchange, fragment exchange centre, server package config,
 * Android SDK log calls and rank reply through the host's typed commands after TestGame.Boot. It
 * then checks game singletons, shown tips and recorded Java calls. Expected server values are read
 * from server-data.json by ServerData rather than written in, so the asserts follow that file. The
 * Android test switches Engine.Platform and puts it back in a finally block, so later tests run on
 * the previous platform.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The activity panel, exchange code and exchange centre, server config, logs, rank.
public class ActivityTests
{
	static JsonNode ServerData(string part)
	{
		// Loads server-data.json from the folder of the GameServer assembly and returns one
		// top-level section. A missing file throws, and an absent section name gives null, which
		// the callers then fail on when they index it.
		return JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "server-data.json")))[part];
	}

	[Fact]
	public void ExchangeCodeGivesItsItemsWithATip()
	{
		Host host = TestGame.Boot();
		host.Do("click MainPanel ActivityBtn");
		Assert.Contains("Uid: \"游戏ID:******\"", host.Do("show ActivityPanel"));
		host.Do("click ActivityPanel CodeBtn");
		// Confirming with the input left empty shows a tip and keeps the view open.
		host.Do("click InputCodeView SureBtn");
		Assert.Contains("请输入兑换码！", Menu.Tips());
		Assert.True(TestGame.Shown("InputCodeView"));

		host.Do("type InputCodeView Input GIFT2014");
		host.Do("click InputCodeView SureBtn");
		Assert.False(TestGame.Shown("InputCodeView"));
		// Each item id is paired by position with the quantity the code must give: id 1 gets 3, id
		// 20 gets 500 and id 21 gets 10.
		Assert.Equal(new[] { 3, 3, 1, 500, 10 }, new[] { 1, 2, 3, 20, 21 }.Select(id => ItemManager.instance.GetItemById(id).quantity));
		Assert.Contains("恭喜你获得吸铁石x3\n恭喜你获得金币x500\n恭喜你获得钻石x10\n恭喜你获得护盾x3\n恭喜你获得鲨鱼冲刺x1\n", Menu.Tips());
	}

	[Fact]
	public void ExchangeCentreTradesFragments()
	{
		Host host = TestGame.Boot();
		ItemManager.instance.AddItem(ItemID.Suipian1, 9);
		ItemManager.instance.AddItem(ItemID.Suipian4, 50);
		host.Do("click MainPanel ActivityBtn");
		host.Do("click ActivityPanel ExchangeBtn");
		host.Do("click ExchangePanel Button1");
		// Nine fragments are one short of the cost of ten that the "0/10" label shows, so the
		// first click fails and gives no magnet.
		Assert.Contains("吸铁石碎片不足!", Menu.Tips());
		Assert.Equal(0, LTUIInterface.instance.GetPropNum(PropType.Magnet));

		// The tenth fragment lets the exchange go through, and it uses all ten, leaving 0.
		ItemManager.instance.AddItem(ItemID.Suipian1, 1);
		host.Do("click ExchangePanel Button1");
		Assert.Equal(1, LTUIInterface.instance.GetPropNum(PropType.Magnet));
		Assert.Equal(0, ItemManager.instance.GetItemById(ItemID.Suipian1).quantity);
		Assert.Contains("ScrollView/Item1/Text/numLabel: \"0/10\"", host.Do("show ExchangePanel"));

		host.Do("click ExchangePanel Button4");
		Assert.True(LTUIInterface.instance.IsRoleUnlock(1));
		host.Do("click ExchangePanel CloseBtn");
		host.Do("click ActivityPanel ExchangeBtn");
		// Once role 1 is unlocked, reopening the panel leaves Button4 disabled.
		Assert.Contains("is disabled", host.Do("click ExchangePanel Button4"));
	}

	[Fact]
	public void PackageListComesFromTheServer()
	{
		TestGame.Boot();
		JsonNode packs = ServerData("packsList");
		Assert.Contains(GameServer.Requests, r => r.StartsWith("GET /bigbear/getPacksList/"));
		// Each field of the packsList section lands on a game singleton; charge is a two-entry
		// array, read as type then percent.
		Assert.Equal((int)packs["petDistance"], RandomMissionManager.instance.xiaobaiDistance);
		AldeniaSDK sdk = AldeniaManager.instance.aldeniaSDK;
		Assert.Equal((int)packs["showResurrectCloseBtn"] == 1, sdk.showResurrectCloseBtn);
		Assert.Equal((int)packs["paymentConfirm"] == 1, sdk.needPaymentConfirm);
		Assert.Equal(new[] { (int)packs["charge"][0], (int)packs["charge"][1] }, new[] { sdk.chargeType, sdk.chargePercent });
		Assert.Equal((int)packs["randomCardNum"], ItemDropMgr.instance.randomCardNum);
	}

	[Fact]
	public void OnAndroidTheLogFlagsGateTheLogsThatReachJava()
	{
		RuntimePlatform platform = Engine.Platform;
		Engine.Platform = RuntimePlatform.Android;
		try
		{
			Host host = TestGame.Boot();
			// On Android, boot asks the SDK for the log flags and names onGotInitLog as the
			// callback.
			Assert.Contains("com.aldenia.gamecenter.sdk.offline.api.SdkAPI.getLogInitT(onGotInitLog)", Engine.JavaCalls);
			// Only the second flag differs from the later answer. With it at 0, the store buy
			// below reaches the buy call but writes no recharge log.
			GameObject.Find("AldeniaManager").SendMessage("onGotInitLog", "{'status':1,'data':[1,0,1,1,1]}");	// the SDK's answer
			ItemManager.instance.AddItem(21, 40);
			host.Do("click MainPanel StoreBtn");
			host.Do("click StorePanel Buy1");
			Assert.Contains("com.aldenia.sdk360.sdk.QhAPI.buy(吸铁石, 4, 钻石, 20)", Engine.JavaCalls);
			Assert.DoesNotContain(Engine.JavaCalls, c => c.Contains("addRechargeLogT"));

			GameObject.Find("AldeniaManager").SendMessage("onGotInitLog", "{'status':1,'data':[1,1,1,1,1]}");
			host.Do("click StorePanel Buy1");
			// The logid counts up across logs: 2 here, and 3 for the paid charge below.
			Assert.Contains("com.aldenia.gamecenter.sdk.offline.api.SdkAPI.addRechargeLogT({\"logid\":\"2\",\"itemId\":\"1\",\"distance\":\"0\",\"diamondNum\":\"0\",\"cardNum\":\"0\"}, )", Engine.JavaCalls);

			Menu.Paid(() =>
			{
				host.Do("click StorePanel Buy7");
				// The half-second wait gives the paid answer time to arrive before the charge log
				// and the pay call are checked.
				host.Wait(0.5f);
			});
			Assert.Contains("com.aldenia.gamecenter.sdk.offline.api.SdkAPI.addRechargeLogT({\"logid\":\"3\",\"chargeId\":\"7\",\"distance\":\"0\",\"cardNum\":\"0\",\"money\":\"6\"}, )", Engine.JavaCalls);
			Assert.Contains("com.aldenia.sdk360.sdk.QhAPI.pay(6, 1, 70钻石, 1)", Engine.JavaCalls);

			// Counting GameObjects before and after sendStepLog checks that it creates none.
			int objects = Object.FindObjectsOfType(typeof(GameObject)).Length;
			DevieceLogManager.instance.sendStepLog(1);	// only in July 2014
			Assert.Equal(objects, Object.FindObjectsOfType(typeof(GameObject)).Length);
		}
		finally
		{
			Engine.Platform = platform;
		}
	}

	[Fact]
	public void RankReplyIsParsed()
	{
		Host host = TestGame.Boot();
		JsonNode rank = ServerData("rank");
		bool answered = false;
		// GetGameRank calls back once the reply is handled; the half-second wait lets that happen.
		RankManager.instance.GetGameRank(() => answered = true);
		host.Wait(0.5f);
		Assert.True(answered);
		RankManager manager = RankManager.instance;
		int time = (int)rank["time"];
		// overTime splits the server's seconds into days, hours and minutes and drops the seconds.
		// For 90061: 86400 makes 1 day, the 3661 left make 1 hour, and the 61 left make 1 minute.
		Assert.Equal(time / 86400 + "天" + time % 86400 / 3600 + "时" + time % 3600 / 60 + "分", manager.overTime);
		Assert.Equal("1天1时1分", manager.GetTimeFormatStr(90061));
		Assert.Equal(rank["players"].ToString(), manager.userCount);
		Assert.False(manager.mUserInfo.mySelf);
		// The server rows are ranked by score, highest first. OrderByDescending is stable, so tied
		// rows keep the file's order, and ranks run from 1 to n in that order.
		JsonNode[] rows = rank["rows"].AsArray().OrderByDescending(r => (int)r["score"]).ToArray();
		Assert.Equal(rows.Select(r => r["nickname"].ToString()), manager.rankUsersInfo.Select(u => u.nickName));
		Assert.Equal(Enumerable.Range(1, rows.Length), manager.rankUsersInfo.Select(u => u.rank));
	}
}
