/*
 * Daily login reward panel. getLoginDay decodes a stored "day_count_flag" record. When the stored
 * day of month differs from today, it advances the count, capped at 7, and marks the reward
 * unclaimed; Show then highlights that day's item. OnSure records today's day with flag 1 and pays
 * coinNum[loginDay - 1] coins.
 */
using System;
using UnityEngine;

public class SevenDayRewardUI : MonoBehaviour {
    public static SevenDayRewardUI self;

    public GameObject[] items;

    private int loginDay = 1;
    private bool isGet = true;
	private int[] coinNum = new int[] { 100, 200, 400, 600, 800, 1000, 2000 };

    void Awake() {
        self = this;
    }

    void OnEnable() {
        Show();
    }

    public void Show() {
        getLoginDay();
        if (isGet) {
            return;
        }
        items[loginDay - 1].transform.FindChild("arrow").gameObject.SetActive(true);
        items[loginDay - 1].transform.FindChild("ribbon").GetComponent<UISprite>().spriteName = "dl_lvsetiao";
    }

    void OnSure() {
        if (loginDay >= 7) {
            loginDay = 7;
        }

        PlayerPrefs.SetString("loginDay", MD5Code.Encode(System.DateTime.Now.Day + "_" + loginDay + "_" + "1"));
        PlayerPrefs.Save();

        LTUIManager.instance.HidePanel("SevenDayReward", false);
        LTUIInterface.instance.AddPlayerCurrency(CurrencyType.Coin, coinNum[loginDay - 1]);
        LTUIManager.instance.showAlertTip("获得" + coinNum[loginDay - 1] + "金币");
    }

    void getLoginDay() {
        string record = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
        string[] parts = record.Split("_"[0]);
        // The default record "-1_0_0" never matches a day of month, so a first launch gets
        // loginDay 1. Only the day of month is compared, not the full date.
        loginDay = int.Parse(parts[1]);
        if (int.Parse(parts[0]) != System.DateTime.Now.Day) {
            isGet = false;
            loginDay += 1;
        } else if (int.Parse(parts[2]) == 0) {
            isGet = false;
        }

        if (loginDay >= 7) {
            loginDay = 7;
        }
    }

    public void onGotNextModel(String id, GameObject obj) {
        Destroy(obj);
    }
}
