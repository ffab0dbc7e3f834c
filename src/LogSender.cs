/*
 * Builds JSON log records for play sessions, currency spending, payments and tasks, and hands each
 * one to the native addRechargeLogT call. Initialize must run first: it takes the AldeniaManager
 * singleton, borrows the SDK's Java class handle and requests the log flags, which arrive in
 * onGotInitLog. Any record is dropped when offline. Play, currency and task records are also
 * dropped when their flag at index logId-1 is not 1, while logsFlag is still null they are sent.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class LogSender : MonoBehaviour
{
	private AldeniaManager aldeniaManager;

	/// <summary>
	/// Shared from AldeniaSDK and null away from Android, so records are only written to the debug
	/// log there.
	/// </summary>
	private AndroidJavaClass mJavaClass;

	/// <summary>
	/// Sample flag reply parsed instead of the received data when not on Android.
	/// </summary>
	private string initStr_editor = "{'status':1,'data':[1,1,1,1,1]}";

	/// <summary>
	/// One flag per log id, at position logId-1; a value of 1 enables that log.
	/// </summary>
	private int[] logsFlag;

	/// <summary>
	/// Amount for each charge id at index chargeId-1, so ids 1 to 13 are valid.
	/// </summary>
	private int[] chargeMoney = new int[]
	{
		6,
		2,
		3,
		12,
		10,
		2,
		6,
		12,
		30,
		2,
		4,
		6,
		6
	};

	public void Initialize()
	{
		this.aldeniaManager = AldeniaManager.instance;
		this.mJavaClass = this.aldeniaManager.aldeniaSDK.GetSDKJavaClass();
		this.aldeniaManager.aldeniaSDK.initLogFlag(new AldeniaSDK.OnGetServiceData(this.onGotInitLog));
	}

	/// <summary>
	/// A reply with status 1 and data [1,0,1,1,1] gives logsFlag {1,0,1,1,1}, which suppresses
	/// currency cost logs (id 2). Another status, or a data value that is not an array, leaves
	/// logsFlag unchanged.
	/// </summary>
	public void onGotInitLog(string data)
	{
		if (data.Length == 0)
		{
			return;
		}
		string initJson = this.initStr_editor;
		if (Application.platform == RuntimePlatform.Android)
		{
			initJson = data;
		}
		UnityEngine.Debug.Log("onGotInitLog:" + initJson);
		JsonData jsonData = JsonMapper.ToObject(initJson);
		if (jsonData["status"] + string.Empty == "1" && jsonData["data"].IsArray)
		{
			JsonData flags = jsonData["data"];
			this.logsFlag = new int[flags.Count];
			for (int i = 0; i < flags.Count; i++)
			{
				this.logsFlag[i] = int.Parse(flags[i] + string.Empty);
			}
		}
	}

	public void sendPlayLog(string score, string distance, string deadRoadName, int revieveCount, Dictionary<string, Item> costItems)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		// Each spent item becomes "itemId_quantity"; with no items the JSON gets an empty array.
		string[] itemCosts = new string[0];
		if (costItems != null && costItems.Count > 0)
		{
			int index = 0;
			itemCosts = new string[costItems.Count];
			foreach (string key in costItems.Keys)
			{
				itemCosts[index] = costItems[key].itemId + "_" + costItems[key].quantity;
				index++;
			}
		}
		int logId = 1;
		if (this.logsFlag != null && this.logsFlag[logId - 1] != 1)
		{
			return;
		}
		string log = "{\"logid\":\"" + logId
			+ "\",\"score\":\"" + score
			+ "\",\"distance\":\"" + distance
			+ "\",\"deadRoadName\":\"" + deadRoadName
			+ "\",\"revieveCount\":\"" + revieveCount
			+ "\",\"itemCosts\":" + JsonMapper.ToJson(itemCosts)
			+ ",\"device\":\"" + SystemInfo.deviceModel.ToString()
			+ "\",\"diamondNum\":\"" + LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond)
			+ "\"}";
		UnityEngine.Debug.Log("sendPlayLog:" + log);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRechargeLogT", new object[]
			{
				log,
				string.Empty
			});
		}
	}

	public void sendCurrencyCostLog(int itemId, int distance = 0)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		int logId = 2;
		if (this.logsFlag != null && this.logsFlag[logId - 1] != 1)
		{
			return;
		}
		string log = "{\"logid\":\"" + logId
			+ "\",\"itemId\":\"" + itemId
			+ "\",\"distance\":\"" + distance
			+ "\",\"diamondNum\":\"" + LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond)
			+ "\",\"cardNum\":\"" + ItemManager.instance.GetCardTotalNum()
			+ "\"}";
		UnityEngine.Debug.Log("sendCurrencyCostLog:" + log);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRechargeLogT", new object[]
			{
				log,
				string.Empty
			});
		}
	}

	/// <summary>
	/// Not gated by logsFlag. getChargeMoney maps chargeId 9 to chargeMoney[8], which is 30; an id
	/// outside 1..13 throws, and the empty catch drops the record.
	/// </summary>
	public void sendPaymentLog(int chargeId)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		try
		{
			int distance = 0;
			if (RowingControl.instance != null && RowingControl.instance.playerFlags != null)
			{
				distance = (int)RowingControl.instance.playerFlags.runDistance;
			}
			int money = this.getChargeMoney(chargeId);
			string log = "{\"logid\":\"3\",\"chargeId\":\"" + chargeId
				+ "\",\"distance\":\"" + distance
				+ "\",\"cardNum\":\"" + ItemManager.instance.GetCardTotalNum()
				+ "\",\"money\":\"" + money
				+ "\"}";
			UnityEngine.Debug.Log("sendChargeLog:" + log);
			if (this.mJavaClass != null)
			{
				this.mJavaClass.CallStatic("addRechargeLogT", new object[]
				{
					log,
					string.Empty
				});
			}
		}
		catch (Exception)
		{
		}
	}

	public void sendTaskLog(int taskId)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		int logId = 4;
		if (this.logsFlag != null && this.logsFlag[logId - 1] != 1)
		{
			return;
		}
		string log = "{\"logid\":\"" + logId + "\",\"taskId\":\"" + taskId + "\"}";
		UnityEngine.Debug.Log("sendTaskLog:" + log);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRechargeLogT", new object[]
			{
				log,
				string.Empty
			});
		}
		UnityEngine.Debug.Log("sendTaskLogOver.");
	}

	private int getChargeMoney(int chargeID)
	{
		return this.chargeMoney[chargeID - 1];
	}

	/// <summary>
	/// Delegates to AldeniaSDK, so Initialize must already have set aldeniaManager.
	/// </summary>
	private bool IsHaveInternet
	{
		get
		{
			return this.aldeniaManager.aldeniaSDK.IsHaveInternet;
		}
	}
}
