// Stand-in for the phone billing SDK behind PaymentManager.paymentSdk: nothing is charged; every payment is answered unpaid unless a test says otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaymentSdk
{
	public const int UNPAID = 0;
	public const int PAID = 1;
	public static readonly List<int> Requests = new List<int>();
	public static bool answerPaid;

	public bool isHaveInternet = Setting("GAME_NETWORK");

	public bool isMusic() { return Setting("GAME_MUSIC"); }

	// The SDK's dialog answers on a later frame, through the game's callback.
	public void pay(int chargeId, Action<int> callback)
	{
		Requests.Add(chargeId);
		int result = answerPaid ? PAID : UNPAID;
		Engine.Post(() => callback(result));
	}

	static bool Setting(string name)
	{
		string v = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(v) || !(v == "0" || v.Equals("false", StringComparison.OrdinalIgnoreCase) || v.Equals("off", StringComparison.OrdinalIgnoreCase));
	}
}
