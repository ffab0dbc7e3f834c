using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class LogSender : MonoBehaviour
{
	private AldeniaManager aldeniaManager;

	private AndroidJavaClass mJavaClass;

	private string initStr_editor = "{'status':1,'data':[1,1,1,1,1]}";

	private int[] logsFlag;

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

	public void onGotInitLog(string data)
	{
		if (data.Length == 0)
		{
			return;
		}
		string text = this.initStr_editor;
		if (Application.platform == RuntimePlatform.Android)
		{
			text = data;
		}
		UnityEngine.Debug.Log("onGotInitLog:" + text);
		JsonData jsonData = JsonMapper.ToObject(text);
		if (jsonData["status"] + string.Empty == "1" && jsonData["data"].IsArray)
		{
			JsonData jsonData2 = jsonData["data"];
			this.logsFlag = new int[jsonData2.Count];
			for (int i = 0; i < jsonData2.Count; i++)
			{
				this.logsFlag[i] = int.Parse(jsonData2[i] + string.Empty);
			}
		}
	}

	public void sendPlayLog(string score, string distance, string deadRoadName, int revieveCount, Dictionary<string, Item> costItems)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		string[] array = new string[0];
		if (costItems != null && costItems.Count > 0)
		{
			int num = 0;
			array = new string[costItems.Count];
			foreach (string current in costItems.Keys)
			{
				array[num] = costItems[current].itemId + "_" + costItems[current].quantity;
				num++;
			}
		}
		int num2 = 1;
		if (this.logsFlag != null && this.logsFlag[num2 - 1] != 1)
		{
			return;
		}
		string text = string.Concat(new object[]
		{
			"{\"logid\":\"",
			num2,
			"\",\"score\":\"",
			score,
			"\",\"distance\":\"",
			distance,
			"\",\"deadRoadName\":\"",
			deadRoadName,
			"\",\"revieveCount\":\"",
			revieveCount,
			"\",\"itemCosts\":",
			JsonMapper.ToJson(array),
			",\"device\":\"",
			SystemInfo.deviceModel.ToString(),
			"\",\"diamondNum\":\"",
			LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond),
			"\"}"
		});
		UnityEngine.Debug.Log("sendPlayLog:" + text);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRechargeLogT", new object[]
			{
				text,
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
		int num = 2;
		if (this.logsFlag != null && this.logsFlag[num - 1] != 1)
		{
			return;
		}
		string text = string.Concat(new object[]
		{
			"{\"logid\":\"",
			num,
			"\",\"itemId\":\"",
			itemId,
			"\",\"distance\":\"",
			distance,
			"\",\"diamondNum\":\"",
			LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond),
			"\",\"cardNum\":\"",
			ItemManager.instance.GetCardTotalNum(),
			"\"}"
		});
		UnityEngine.Debug.Log("sendCurrencyCostLog:" + text);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRechargeLogT", new object[]
			{
				text,
				string.Empty
			});
		}
	}

	public void sendPaymentLog(int chargeId)
	{
		if (!this.IsHaveInternet)
		{
			return;
		}
		try
		{
			int num = 0;
			if (RowingControl.instance != null && RowingControl.instance.playerFlags != null)
			{
				num = (int)RowingControl.instance.playerFlags.runDistance;
			}
			int num2 = this.getChargeMoney(chargeId);
			string text = string.Concat(new object[]
			{
				"{\"logid\":\"3\",\"chargeId\":\"",
				chargeId,
				"\",\"distance\":\"",
				num,
				"\",\"cardNum\":\"",
				ItemManager.instance.GetCardTotalNum(),
				"\",\"money\":\"",
				num2,
				"\"}"
			});
			UnityEngine.Debug.Log("sendChargeLog:" + text);
			if (this.mJavaClass != null)
			{
				this.mJavaClass.CallStatic("addRechargeLogT", new object[]
				{
					text,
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
		int num = 4;
		if (this.logsFlag != null && this.logsFlag[num - 1] != 1)
		{
			return;
		}
		string text = "{\"logid\":\"" + num + "\",\"taskId\":\"" + taskId + "\"}";
		UnityEngine.Debug.Log("sendTaskLog:" + text);
		if (this.mJavaClass != null)
		{
			this.mJavaClass.CallStatic("addRechargeLogT", new object[]
			{
				text,
				string.Empty
			});
		}
		UnityEngine.Debug.Log("sendTaskLogOver.");
	}

	private int getChargeMoney(int chargeID)
	{
		return this.chargeMoney[chargeID - 1];
	}

	private bool IsHaveInternet
	{
		get
		{
			return this.aldeniaManager.aldeniaSDK.IsHaveInternet;
		}
	}
}
