/*
 * Init runs at the start of each run and resets the counters and cost list. It also records the
 * start time and sets the double-coin flag from the saved item. PlayGameNum lives in PlayerPrefs,
 * so it is not reset. AddCostItem adds up the items spent in the run, keyed by numeric id.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What one run counts. Init resets it when the run starts; PlayGameNum is kept across runs.
/// </summary>
public class PlayerFlags : MonoBehaviour {

	public float runDistance;
	public float runTime;
	public float runScore;
	public int _singleRoundCoin;
	public bool isDoubleCoin;
	public int disCheck = 1;		//下一个整千米提示
	public bool isPre1000 = true;	//500米提示还没出
	public int beatBossCount;
	public int resurectCount;
	public Dictionary<string, Item> costItems = new Dictionary<string, Item>();
	public int acquiredToyCardDistance;
	public Item acquiredToyCard;
	public string startTime = string.Empty;

	public int singleRoundCoin
	{
		get { return _singleRoundCoin; }
		set { _singleRoundCoin = value; }
	}

	//游戏次数
	public int PlayGameNum
	{
		get { return PlayerPrefs.GetInt("PlayGameNum", 0); }
		set { PlayerPrefs.SetInt("PlayGameNum", value); }
	}

	public void Init()
	{
		runDistance = runTime = runScore = 0;
		_singleRoundCoin = 0;
		disCheck = 1;
		isPre1000 = true;
		beatBossCount = 0;
		resurectCount = 0;
		// A new dictionary, not a cleared one, so a list already handed out from the last run is
		// left unchanged.
		costItems = new Dictionary<string, Item>();
		acquiredToyCardDistance = 0;
		acquiredToyCard = null;
		startTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		// Double coins come from holding a DoubleCoin item, so ItemManager must be loaded before a
		// run starts.
		isDoubleCoin = ItemManager.instance.GetItemById(ItemID.DoubleCoin).quantity > 0;
		// 没有永久双倍金币时, 开局给出双倍金币的购买提示 (UsePropUI 在80米后自己关掉)
		if (!isDoubleCoin && !TutorialManager.instance.isTutorial && LTUIManager.instance != null)
		{
			LTUIManager.instance.ShowPanel("UseGamePropsPanel", 0);
		}
	}

	//记录本局消耗的道具
	public void AddCostItem(ItemID id, int num)
	{
		// Keys are the numeric id as text. For example, spending 2 and then 1 of the same id gives
		// one entry with quantity 3.
		string key = ((int)id).ToString();
		if (!costItems.ContainsKey(key))
		{
			costItems[key] = new Item(key);
			costItems[key].quantity = 0;
		}
		costItems[key].quantity += num;
	}
}
