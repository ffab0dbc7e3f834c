/*
 * StartPayment sends the charge id to the SDK together with a callback that reports success or
 * failure to LTUIInterface. The charge totals are plain PlayerPrefs values. The daily total is
 * stored with its date, so it drops to zero once the date no longer matches.
 */
using UnityEngine;
using System;

// Hands each charge to the billing SDK and routes its answer to LTUIInterface; keeps today's and
// the total amount charged in PlayerPrefs.
public class PaymentManager : MonoBehaviour
{
	public static PaymentManager instance;
	public PaymentSdk paymentSdk = new PaymentSdk();

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void StartPayment(ChargeID chargeId)
	{
		Debug.Log("StartPayment:" + chargeId);
		// The closure captures chargeId, so each answer reports the charge that started it.
		PaymentCallBackFunc callBack = delegate(int result)
		{
			Debug.Log("Payment " + chargeId + " result:" + result);
			if (result == PaymentSdk.PAID)
			{
				LTUIInterface.instance.OnPaymentSuccess(chargeId);
			}
			else
			{
				LTUIInterface.instance.OnPaymentFailed(chargeId);
			}
		};
		paymentSdk.pay((int)chargeId, new Action<int>(callBack));
	}

	// 今天的充值总额，换天从0开始
	public int DayCharge
	{
		get { return PlayerPrefs.GetString("DayChargeDate") == Today() ? PlayerPrefs.GetInt("DayCharge") : 0; }
	}

	public int TotalCharge
	{
		get { return PlayerPrefs.GetInt("TotalCharge"); }
	}

	public void AddNewCharge(int cash)
	{
		// DayCharge is read before the date is rewritten. On a new day, a charge of 6 therefore
		// stores 6, not the old total plus 6.
		PlayerPrefs.SetInt("DayCharge", DayCharge + cash);
		PlayerPrefs.SetString("DayChargeDate", Today());
		PlayerPrefs.SetInt("TotalCharge", TotalCharge + cash);
		PlayerPrefs.Save();
	}

	string Today()
	{
		return DateTime.Now.ToString("yyyyMMdd");
	}
}
