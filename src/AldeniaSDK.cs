/*
 * Bridges the game to a native Android SDK class through static calls, and away from Android falls
 * back to fixed sample strings or direct HTTP requests. initSDK must run first, because it creates
 * the Java class handle that later calls use. It also starts the package-list fetch, whose JSON
 * sets the payment, charge-prompt, drop and pet-distance settings. Requests that wait for an
 * answer pass a handler method's name with the call, and those handlers parse the reply and pass
 * it on to game managers. Rank and log-flag replies go to caller-supplied delegates held in two
 * fields, so a newer request replaces the earlier callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// One rank-list row. The string defaults give a placeholder name and a zero score until real data
/// fills the fields.
/// </summary>
[Serializable]
public class AldeniaUserInfo
{
	public int rank;

	public bool mySelf;

	public string nickName = "--";

	public string userId = string.Empty;

	public string score = "0";

	public void LogShow()
	{
		UnityEngine.Debug.Log("nickName:" + this.nickName + " userId:" + this.userId + " rank:" + this.rank + " score:" + this.score);
	}
}

public class AldeniaSDK : MonoBehaviour
{
	/// <summary>
	/// Receives the raw reply string from the native SDK or an HTTP request, unparsed.
	/// </summary>
	public delegate void OnGetServiceData(string data);

	/// <summary>
	/// Sent to the native SDK in initAPIT, and read by NetLoader as its app_id form field.
	/// </summary>
	public int appId;

	/// <summary>
	/// Set from the package-list reply: false only when paymentConfirm reads "0", and true for any
	/// other value.
	/// </summary>
	public bool needPaymentConfirm;

	public int gameId = 1;

	/// <summary>
	/// Passed as the fourth argument of initAPIT; nothing here changes it.
	/// </summary>
	private int type = 1;

	/// <summary>
	/// Null until initAPI runs on Android, so calls made away from Android or before initSDK find
	/// no native class.
	/// </summary>
	private AndroidJavaClass mJavaClass;

	/// <summary>
	/// Sample log-flag reply handed to onGotInitLog when not running on Android.
	/// </summary>
	private string initStr_editor = "{'status':1,'data':[1,1,1,1,1]}";

	private string activityStr_editor = "{'data':{'value':'http://baidu.com','type':3,'image':'http://games.example:8100/images/bear/shop.png'},'status':1}";

	private string rechargeStr_editor = "{'status':1,'data':[50,200,500,1000]}";

	private string getCDKeyStr_editor = "{'status':1,'data':[{'type':1,'goodId':1,'num':1},{'type':2,'goodId':1,'num':200}]}";

	private string getPuzzleStr_editor = "{'status':1,'data':7}";

	private string getRankStr_editor = "{'data':{'myrank':{'score':'7542','nickname':'Tester','rank':1,'time':'20140113'},'images':['http://games.example:8100/images/rocks_rank/52788764f08f3.png','http://games.example:8100/images/rocks_rank/5278879e82742.png','http://games.example:8100/images/rocks_rank/516e55b68baad.png'],'time':449619,'rank':[{'score':7542,'uid':3877268,'nickname':'Tester','rank':1},{'score':1200,'uid':2378764,'nickname':'玩家_demo','rank':2}],'time_str':'124时53分39秒','reward':{'card':{'msg':'恭喜你获得幸运大奖','rank':1},'time':'2014-01-13 16:43:36','game':{'goods':'9_5','gold':300}}},'status':1}";

	private string getRankRewardStr_editor = "{'status':1,'data':{'game':{'gold':100,'money':1000,'goods':'1_2'}}}";

	public string startTime = string.Empty;

	public string uid = "获取失败";

	public string chanelId = string.Empty;

	public bool showResurrectCloseBtn = true;

	/// <summary>
	/// Set by initLogFlag and getGameRank and read when the reply arrives; each new request
	/// overwrites the previous callback.
	/// </summary>
	private AldeniaSDK.OnGetServiceData initLogFlagCallback;

	private AldeniaSDK.OnGetServiceData getRankDataCallBack;

	/// <summary>
	/// With these defaults ShowBuyTipUI picks the first panel on nearly every call, until the
	/// package-list reply overrides them.
	/// </summary>
	public int chargeType = 1;

	public int chargePercent = 100;

	/// <summary>
	/// Order matters: initAPI must create mJavaClass before getPackageListData uses it on Android.
	/// </summary>
	public void initSDK()
	{
		this.initAPI();
		this.getPackageListData();
	}

	private void initAPI()
	{
		UnityEngine.Debug.Log("initAPI");
		// Away from Android no native class is created, and callers fall back to editor data or
		// HTTP.
		if (Application.platform == RuntimePlatform.Android)
		{
			this.mJavaClass = new AndroidJavaClass("com.aldenia.gamecenter.sdk.offline.api.SdkAPI");
			UnityEngine.Debug.Log("mJavaClass:" + this.mJavaClass);
			// The using blocks dispose the wrappers for the player class and the activity after
			// the call, while the SDK class handle stays in its field for later calls.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					UnityEngine.Debug.Log("initAPIT start");
					// Arguments in order: current activity, appId, gameId, type and an empty
					// string.
					this.mJavaClass.CallStatic("initAPIT", new object[]
					{
						activity,
						this.appId,
						this.gameId,
						this.type,
						string.Empty
					});
					UnityEngine.Debug.Log("InitSDK Successed");
				}
			}
		}
	}

	/// <summary>
	/// The callback is stored before the request, so the reply finds it set, including the editor
	/// sample that is handed over at once.
	/// </summary>
	public void initLogFlag(AldeniaSDK.OnGetServiceData callback)
	{
		this.initLogFlagCallback = callback;
		if (Application.platform == RuntimePlatform.Android)
		{
			// The string argument is the name of the handler method for the reply.
			this.mJavaClass.CallStatic("getLogInitT", new object[]
			{
				"onGotInitLog"
			});
		}
		else
		{
			this.onGotInitLog(this.initStr_editor);
		}
	}

	private void onGotInitLog(string data)
	{
		this.initLogFlagCallback(data);
	}

	/// <summary>
	/// An empty reply is ignored, and status "0" stops before anything changes. Any parse or lookup
	/// failure is logged by the catch: settings assigned before the failing key keep their new
	/// values and the later ones keep their old values.
	/// </summary>
	public void onGotPackageListData(string data)
	{
		if (data.Length == 0)
		{
			return;
		}
		try
		{
			UnityEngine.Debug.Log("onGotPackageListData:" + data);
			JsonData jsonData = JsonMapper.ToObject(data);
			// Appending string.Empty turns the JSON value into its text form, so numbers and
			// strings compare the same way.
			if (jsonData["status"] + string.Empty == "0")
			{
				return;
			}
			if (jsonData["dropList"].IsObject)
			{
				JsonData dropList = jsonData["dropList"];
				ItemDropMgr.instance.InitDropListTable(dropList);
			}
			if (jsonData["paymentConfirm"] + string.Empty == "0")
			{
				this.needPaymentConfirm = false;
			}
			else
			{
				this.needPaymentConfirm = true;
			}
			// The array holds type then percent. For example, [2, 30] gives chargeType 2 and a
			// prompt on rolls 0..29, which is 30 of the 101 possible rolls.
			if (jsonData["charge"].IsArray)
			{
				JsonData charge = jsonData["charge"];
				this.chargeType = int.Parse(charge[0].ToString());
				this.chargePercent = int.Parse(charge[1].ToString());
				UnityEngine.Debug.Log("chargeType:" + this.chargeType + "  chargePercent:" + this.chargePercent);
			}
			if (jsonData["showResurrectCloseBtn"] + string.Empty == "0")
			{
				this.showResurrectCloseBtn = false;
			}
			else
			{
				this.showResurrectCloseBtn = true;
			}
			// These three values and petDistance go through int.Parse, so each must be present and
			// an integer, or the catch ends processing at that key.
			ItemDropMgr.instance.randomCardNum = int.Parse(jsonData["randomCardNum"].ToString());
			ItemDropMgr.instance.cardMinDis = int.Parse(jsonData["cardMinDis"].ToString());
			ItemDropMgr.instance.cardMaxDis = int.Parse(jsonData["cardMaxDis"].ToString());
			if (jsonData["showResurrectCloseBtn"] + string.Empty == "1")
			{
				this.showResurrectCloseBtn = true;
			}
			else
			{
				this.showResurrectCloseBtn = false;
			}
			RandomMissionManager.instance.xiaobaiDistance = int.Parse(jsonData["petDistance"].ToString());
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogException(ex);
		}
	}

	/// <summary>
	/// On Android the reply comes back through onGotPackageListData; elsewhere the coroutine
	/// fetches it over HTTP and calls the same handler.
	/// </summary>
	public void getPackageListData()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			this.mJavaClass.CallStatic("getPacksListT", new object[]
			{
				"onGotPackageListData"
			});
		}
		else
		{
			base.StartCoroutine("GetPackageListDataByUrl");
		}
	}

	/// <summary>
	/// Yields until the request finishes, then hands its text to the same handler the native path
	/// uses.
	/// </summary>
	private IEnumerator GetPackageListDataByUrl()
	{
		WWW www = new WWW("http://users.example:8100/bigbear/getPacksList/?app_id=YOUR_APP_ID");
		yield return www;
		this.onGotPackageListData(www.text);
		yield break;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the roll is 0..100 and passes
	/// with chance chargePercent/101: 100 passes on 100 of 101 rolls, and 0 never passes. Returns
	/// true only when one of the two panels was shown; a chargeType other than 1 or 2 shows
	/// nothing.
	/// </summary>
	public bool ShowBuyTipUI()
	{
		if (UnityEngine.Random.Range(0, 101) < this.chargePercent)
		{
			if (this.chargeType == 1)
			{
				LTUIManager.instance.ShowPanel("BuyDiamondTipOnResurrection6Panel", 1000);
			}
			else
			{
				if (this.chargeType != 2)
				{
					return false;
				}
				LTUIManager.instance.ShowPanel("BuyDiamondTipOnResurrection12Panel", 1000);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// When offline it shows the no-network panel instead; otherwise it sends the key and the stats
	/// JSON from getParamJson to the native center.
	/// </summary>
	public void openGameCenter(string key)
	{
		if (!this.IsHaveInternet)
		{
			LTUIManager.instance.ShowPanel("NoNetworkAlertView", 0);
			return;
		}
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("openCenter", new object[]
			{
				key,
				this.getParamJson("normal")
			});
		}
	}

	public void openKefu()
	{
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("showKefu", new object[0]);
		}
	}

	/// <summary>
	/// Caches the native uid in the uid field. Without a native class it returns a masked
	/// placeholder and leaves the field unchanged.
	/// </summary>
	public string getUid()
	{
		if (this.mJavaClass != null)
		{
			this.uid = this.mJavaClass.CallStatic<string>("getUid", new object[0]);
			return this.uid;
		}
		return "******";
	}

	public void onGotUid(string data)
	{
		// An empty reply is ignored, so the existing uid stays.
		if (data.Length == 0)
		{
			return;
		}
		UnityEngine.Debug.Log("onGotUid:" + data);
		this.uid = data;
	}

	public void closeCurrentDialog()
	{
		this.mJavaClass.CallStatic("closeCurrentDialog", new object[0]);
	}

	/// <summary>
	/// When offline it shows the no-network panel and returns without storing callBack. The
	/// callback is stored after the request starts; the coroutine still finds it because the
	/// coroutine stops at its first yield before reading the field.
	/// </summary>
	public void getGameRank(AldeniaSDK.OnGetServiceData callBack)
	{
		if (!this.IsHaveInternet)
		{
			LTUIManager.instance.ShowPanel("NoNetworkAlertView", 0);
			UnityEngine.Debug.Log("Network Disconnect");
			return;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			UnityEngine.Debug.Log("getAddRankT");
			this.mJavaClass.CallStatic("getAddRankT", new object[]
			{
				"0",
				"onGotRankInfo"
			});
		}
		else
		{
			base.StartCoroutine("GetRankInfoByUrl");
		}
		this.getRankDataCallBack = callBack;
	}

	/// <summary>
	/// Passes the raw response text to the stored rank callback, with no status check.
	/// </summary>
	private IEnumerator GetRankInfoByUrl()
	{
		WWW www = new WWW("http://users.example:8100/bigbear/getAddRank/?app_id=YOUR_APP_ID&token=YOUR_TOKEN");
		yield return www;
		this.getRankDataCallBack(www.text);
		yield break;
	}

	public void onGotRankInfo(string data)
	{
		this.getRankDataCallBack(data);
	}

	public void onGotBeatRat(string data)
	{
		if (data.Length == 0)
		{
			return;
		}
		UnityEngine.Debug.Log("onGotBeatRat:" + data);
		RankManager.instance.onGotBeatOver(data);
	}

	/// <summary>
	/// On Android an offline call is dropped silently. Away from Android a fixed sample string goes
	/// straight to onGotBeatRat, which forwards it to RankManager.
	/// </summary>
	public void getBeatRat(int score)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (this.IsHaveInternet)
			{
				UnityEngine.Debug.Log("getBeatRat:" + score);
				this.mJavaClass.CallStatic("getRateT", new object[]
				{
					score + string.Empty,
					"onGotBeatRat"
				});
			}
		}
		else
		{
			this.onGotBeatRat("43%_124123");
		}
	}

	/// <summary>
	/// Returns "1" only when the native channel id equals the literal below, otherwise "0". It
	/// reads mJavaClass directly, so it is for use after initAPI has run on Android.
	/// </summary>
	public string getIs360Channel()
	{
		string channelId = this.mJavaClass.CallStatic<string>("getChannelId", new object[0]);
		UnityEngine.Debug.Log("getIs360Channel:" + channelId);
		if (channelId == "0000354")
		{
			return "1";
		}
		return "0";
	}

	/// <summary>
	/// Refreshes chanelId from the native SDK when the class exists; otherwise it returns the last
	/// cached value, which starts empty.
	/// </summary>
	public string getChannelID()
	{
		if (this.mJavaClass != null)
		{
			this.chanelId = this.mJavaClass.CallStatic<string>("getChannelId", new object[0]);
		}
		return this.chanelId;
	}

	/// <summary>
	/// Compares against a fixed channel id; away from Android this is false unless chanelId was set
	/// to that id.
	/// </summary>
	public bool IsCM()
	{
		return this.getChannelID() == "1000000";
	}

	/// <summary>
	/// Builds the upload JSON by hand from the score, the run's start time, an empty nickname and
	/// the local end time as yyyy-MM-dd HH:mm:ss on a 24-hour clock. The start time is "0" unless a
	/// RowingControl with playerFlags exists. Offline calls are dropped, not queued.
	/// </summary>
	public void addRankData(int score)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		string runStartTime = "0";
		if (RowingControl.instance != null && RowingControl.instance.playerFlags != null)
		{
			runStartTime = RowingControl.instance.playerFlags.startTime;
		}
		string rankData = "{\"score\":\"" + score
			+ "\",\"startTime\":\"" + runStartTime
			+ "\",\"nickname\":\"\",\"endTime\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
			+ "\"}";
		UnityEngine.Debug.Log("uploadScore:" + rankData);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRankDataT", new object[]
			{
				rankData,
				string.Empty
			});
		}
	}

	/// <summary>
	/// Reads the connectivity flag held by the payment SDK; several network methods here and
	/// LogSender's senders check it first.
	/// </summary>
	public bool IsHaveInternet
	{
		get
		{
			return PaymentManager.instance.paymentSdk.isHaveInternet;
		}
	}

	/// <summary>
	/// Lets LogSender share the same native class handle, which is null until initAPI runs on
	/// Android.
	/// </summary>
	public AndroidJavaClass GetSDKJavaClass()
	{
		return this.mJavaClass;
	}

	public void UpdateNickName(string nickName)
	{
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("updateNickNameT", new object[]
			{
				nickName,
				string.Empty
			});
		}
	}

	/// <summary>
	/// Away from Android it reports success to ItemDropMgr at once; on Android the result comes
	/// back through onGotPuzzlePieceData.
	/// </summary>
	public void getPuzzlePieceData()
	{
		UnityEngine.Debug.Log("getPuzzlePieceData.");
		if (Application.platform == RuntimePlatform.Android)
		{
			this.mJavaClass.CallStatic("getPuzzlePiecesT", new object[]
			{
				"onGotPuzzlePieceData"
			});
		}
		else
		{
			UnityEngine.Debug.LogWarning("ServerCallback true");
			ItemDropMgr.instance.ServerCallback(true);
		}
	}

	public void onGotPuzzlePieceData(string data)
	{
		if (data.Length == 0)
		{
			return;
		}
		UnityEngine.Debug.Log("onGotPuzzlePieceData:" + data);
		JsonData jsonData = JsonMapper.ToObject(data);
		// Success needs both status and data to read "1"; any other reply, including data 0,
		// reports failure.
		if (jsonData["status"] + string.Empty == "1" && jsonData["data"] + string.Empty == "1")
		{
			ItemDropMgr.instance.ServerCallback(true);
		}
		else
		{
			ItemDropMgr.instance.ServerCallback(false);
		}
	}

	/// <summary>
	/// Each data entry is "itemId_count". For example, "20_500" adds 500 of item 20 and appends a
	/// line with that item's name and the count to the tip shown at the end. An empty string or
	/// status "0" shows an alert and grants nothing, and a data value that is not an array shows
	/// nothing.
	/// </summary>
	public void giveUserReward(string data)
	{
		UnityEngine.Debug.Log("giveUserReward:" + data);
		if (data.Length == 0)
		{
			LTUIManager.instance.showAlertTip("无效的操作！");
			return;
		}
		JsonData jsonData = JsonMapper.ToObject(data);
		if (jsonData["status"] + string.Empty == "0")
		{
			LTUIManager.instance.showAlertTip("无效的操作！");
			return;
		}
		if (jsonData["data"].IsArray)
		{
			string tip = string.Empty;
			for (int i = 0; i < jsonData["data"].Count; i++)
			{
				string reward = jsonData["data"][i] + string.Empty;
				string[] rewardParts = reward.Split(new char[]
				{
					"_"[0]
				});
				string itemId = rewardParts[0];
				Item itemById = ItemManager.instance.GetItemById(itemId);
				ItemManager.instance.AddItem(itemId, int.Parse(rewardParts[1]));
				tip += "恭喜你获得" + itemById.itemName + "x" + rewardParts[1] + "\n";
			}
			LTUIManager.instance.showAlertTip(tip);
		}
	}

	/// <summary>
	/// Away from Android a fixed sample reward list goes through the same handler, so the reward
	/// flow can run without the SDK.
	/// </summary>
	public void getCDKeyData(string cdKey)
	{
		if (!this.IsHaveInternet)
		{
			LTUIManager.instance.ShowPanel("NoNetworkAlertView", 0);
			return;
		}
		UnityEngine.Debug.Log("getCDKeyData.");
		if (Application.platform == RuntimePlatform.Android)
		{
			this.mJavaClass.CallStatic("getCDKeyT", new object[]
			{
				cdKey,
				"onGotCDKeyData"
			});
		}
		else
		{
			this.onGotCDKeyData("{\"data\":[\"1_3\",\"20_500\",\"21_10\",\"2_3\",\"3_1\"],\"status\":1}");
		}
	}

	public void onGotCDKeyData(string data)
	{
		if (data.Length == 0)
		{
			LTUIManager.instance.showAlertTip("无效的操作！");
			return;
		}
		UnityEngine.Debug.Log("onGotCDKeyData:" + data);
		this.giveUserReward(data);
	}

	public void openOldRank(string data = "", string linkType = "normal")
	{
		if (!this.IsHaveInternet)
		{
			LTUIManager.instance.ShowPanel("NoNetworkAlertView", 0);
			return;
		}
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("oldRank", new object[]
			{
				data,
				this.getParamJson(linkType)
			});
		}
		// Runs even without the native class, because myGoods checks for the class itself.
		this.myGoods();
	}

	public void myGoods()
	{
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("myGoodsT", new object[]
			{
				this.getPlayerItemData(),
				string.Empty
			});
		}
	}

	/// <summary>
	/// Values are stored as strings through concatenation or ToString, so the receiver gets "1200"
	/// rather than 1200. The result is logged under the openOldRank tag for both callers.
	/// </summary>
	private string getParamJson(string linkType = "normal")
	{
		JsonData jsonData = new JsonData();
		jsonData["distance"] = RankManager.instance.highestDistance + string.Empty;
		jsonData["score"] = RankManager.instance.highestScore + string.Empty;
		jsonData["dropCount"] = this.getPlayerItemData();
		jsonData["dayCharge"] = PaymentManager.instance.DayCharge.ToString();
		jsonData["totalPrice"] = PaymentManager.instance.TotalCharge.ToString();
		jsonData["linkType"] = linkType;
		string paramJson = jsonData.ToJson();
		UnityEngine.Debug.Log("openOldRank:" + paramJson);
		return paramJson;
	}

	/// <summary>
	/// Joins every item as "id_value," with a trailing comma, in the dictionary's enumeration
	/// order. A role item the player holds reports its level instead of its quantity: item 101 with
	/// quantity 1 and level 3 gives "101_3,", while quantity 0 gives "101_0,".
	/// </summary>
	public string getPlayerItemData()
	{
		string itemData = string.Empty;
		foreach (string key in ItemManager.instance.ItemDic.Keys)
		{
			Item item = ItemManager.instance.ItemDic[key];
			if (this.IsRoleItem(item.itemId))
			{
				if (item.quantity > 0)
				{
					itemData += item.itemId + "_" + this.GetRoleLevel(item.itemId) + ",";
				}
				else
				{
					itemData += item.itemId + "_" + item.quantity + ",";
				}
			}
			else
			{
				itemData += item.itemId + "_" + item.quantity + ",";
			}
		}
		return itemData;
	}

	/// <summary>
	/// True for ids 100 through 104; int.Parse throws on a non-numeric id.
	/// </summary>
	private bool IsRoleItem(string itemId)
	{
		return int.Parse(itemId) >= (int)ItemID.Role1 && int.Parse(itemId) <= (int)ItemID.Role5;
	}

	/// <summary>
	/// Converts the item id to a zero-based role index, so 102 gives 2. Returns -1 when
	/// LTUIInterface is absent.
	/// </summary>
	private int GetRoleLevel(string itemId)
	{
		int roleId = int.Parse(itemId) - (int)ItemID.Role1;
		if (LTUIInterface.instance != null)
		{
			return LTUIInterface.instance.GetRoleLevel(roleId);
		}
		return -1;
	}
}
