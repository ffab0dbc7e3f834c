/*
 * Acts as the single access point through which UI panels read run stats, role and item state, and
 * through which they trigger scene loads and purchases. Most reads and writes go to RowingControl,
 * RoleManager, ItemManager, PlayerPrefs or LTUIManager panels. Purchases first try to spend
 * in-game currency with CostCurrency. When funds run short, they record a BuyCurrencyTarget and
 * open a buy-currency view or start a PaymentManager charge. OnPaymentSuccess then grants the
 * bought goods and calls OnBuyCurrencySuccess, which replays the recorded action now that the
 * balance covers it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ltui模块所有需要与外面交互和
/// 编辑器测试的方法
/// </summary>
public class LTUIInterface : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is only usable after this component has awoken; if several
	/// instances exist, the last one to awake wins.
	/// </summary>
	public static LTUIInterface instance;

	void Awake()
	{
		instance = this;
	}

	//盾牌
	private int health  = 5;
	//分数
	private float score = 0;
	//金币
	private int coin = 0;

	/// <summary>
	/// Public field that no method in this class reads or writes.
	/// </summary>
	public int payRoleId;

	/// <summary>
	/// Records which action to replay once a currency purchase succeeds. It is set before a buy
	/// view opens or a charge starts, and OnBuyCurrencySuccess switches on it later.
	/// </summary>
	public BuyCurrencyTarget buyCurrencyTarget;

	/// <summary>
	/// Reads the single-round coin count through the lazily cached playerFlags, so a RowingControl
	/// instance must exist on first use.
	/// </summary>
	public int GetPlayerSingleRoundCurrency(CurrencyType type = CurrencyType.Coin)
	{
		return playerFlags.singleRoundCoin;
	}
    public int GetPlayerSingleRoundCurrencyWithoutEncode(CurrencyType type = CurrencyType.Coin)
    {
        return playerFlags._singleRoundCoin;
    }


	/// <summary>
	/// Returns only the bonus part. For 37 coins and a bonus of 0.2, WithAdd gives floor(37 × 1.2)
	/// = floor(44.4) = 44, and this returns 44 − 37 = 7.
	/// </summary>
	public int GetPlayerSingleRoundCurrencyAdd(CurrencyType type = CurrencyType.Coin)
	{
		return GetPlayerSingleRoundCurrencyWithAdd(CurrencyType.Coin) - GetPlayerSingleRoundCurrency(CurrencyType.Coin);
	}
	
	public int GetPlayerSingleRoundCurrencyWithAdd(CurrencyType type = CurrencyType.Coin)
	{
		// FloorToInt drops the fraction after the bonus multiplier is applied, so small bonuses on
		// small totals can round to zero extra coins.
		return Mathf.FloorToInt(playerFlags.singleRoundCoin * (1 + RoleManager.instance.PlayerSingleRoundCoinAdd()));
	}

	private PlayerFlags _playerFlags;
	private PlayerFlags playerFlags
	{
		get 
		{
			// Fetched once from RowingControl on first access; after that the cached reference is
			// returned without being read again.
			if(_playerFlags == null)
			{
				_playerFlags = RowingControl.instance.playerFlags;
			}
			return _playerFlags;
		}
	}

	public void AddPlayerSingleRoundCurrency(CurrencyType type = CurrencyType.Coin,int num = 1)
	{
		// With double coin active each pickup counts twice, so num = 3 adds 6.
		if(playerFlags.isDoubleCoin)
		{
			playerFlags.singleRoundCoin += 2 * num;
		}
		else
		{
			playerFlags.singleRoundCoin += num;
		}
	}
	
	/// <summary>
	/// 获取当前角色行进距离
	/// </summary>
	/// <returns>当前角色行进距离.</returns>
	public float GetPlayerDistance()
	{
		return Time.time * 10;
	}

	/// <summary>
	/// 获取使用盾牌数量
	/// </summary>
	/// <returns>当前使用盾牌数量</returns>
	public int GetPlayerHealth()
	{
		// The shield count equals the stored level of the currently selected role, so upgrading a
		// role also raises its shields.
		return GetRoleLevel(GetSelectedRoleId());
	}

	public void OnPlayerHurt(int health)
	{
		MusicManager.instance.PlayHurt();
		// Delivered by SendMessage, so GetPanel must return a panel object; a missing receiver
		// method on it would raise a Unity error.
		LTUIManager.instance.GetPanel("GameRunPanel").SendMessage("OnPlayerHurt",health);
	}
	
	/// <summary>
	/// 获取使用盾牌数量上限
	/// </summary>
	/// <returns>当前使用盾牌数量上限</returns>
	public int GetPlayerMaxHealth(int roleId)
	{
		return GetRoleLevel(roleId);
	}
	
	/// <summary>
	/// 获取当前碎片个数
	/// </summary>
	/// <returns>the player debris.</returns>
	public int GetPlayerDebris()
	{
		return ItemDropMgr.GetBoxCount();
	}
	
	/// <summary>
	/// 获取当前得分
	/// </summary>
	/// <returns>The player run score.</returns>
	public int GetPlayerRunScore()
	{
		// Run score is floored to an int here, and the raw float from RowingControl is used again
		// in GetPlayerRunScoreWithAdd.
		return Mathf.FloorToInt(RowingControl.instance.GetPlayerRunScore());
	}
	
	/// <summary>
	/// 获取当前得分基础上增加的得分
	/// </summary>
	/// <returns>当前得分基础上增加的得分</returns>
	public int GetPlayerRunScoreAdd()
	{
		// Bonus-only score, worked out the same way as coins: a raw score of 250.9 with a bonus of
		// 0.1 gives floor(275.99) − floor(250.9) = 275 − 250 = 25.
		return GetPlayerRunScoreWithAdd() - GetPlayerRunScore();
	}
	
	/// <summary>
	/// 获取当前得分
	/// </summary>
	/// <returns>The player run score.</returns>
	public int GetPlayerRunScoreWithAdd()
	{
		return Mathf.FloorToInt(RowingControl.instance.GetPlayerRunScore() * (1 + RoleManager.instance.PlayerScoreAdd()));
	}

	#region 角色与游戏逻辑
	//获取当前角色流逝时间
	public string GetPlayerRunTime()
	{
		return RowingControl.instance.GetPlayerRunTime();
	}

	//获取当前角色行进距离
	public int GetPlayerRunDistance()
	{
		return Mathf.FloorToInt(RowingControl.instance.playerFlags.runDistance);
	}

	#endregion

	#region 角色管理
	//解锁角色
	public void UnlockRole(int roleId)
	{
		// A role is unlocked when the item with id roleId + 100 has a positive quantity;
		// IsRoleUnlock reads that same id.
		ItemManager.instance.AddItem(roleId + 100,1);

        // Panels are refreshed only when their UI singletons exist, so unlocking from outside the
        // exchange or roles screens skips those messages.
        if (ExchangePanelUI.instance != null)
		{
			LTUIManager.instance.GetPanel("ExchangePanel").SendMessage("SetData",SendMessageOptions.DontRequireReceiver);
		}

        if (RolesUI.instance != null)
		{
			LTUIManager.instance.GetPanel("RolesPanel").SendMessage("Flush");
		}
	}

	//查询角色解锁状态
	public bool IsRoleUnlock(int roleId)
	{
		// Any quantity above zero counts as unlocked, so granting the unlock item twice causes no
		// change in state.
		return (ItemManager.instance.GetItemById(roleId + 100).quantity > 0) ;
	}

	/// <summary>
	/// 获得角色等级上限
	/// </summary>
	/// <returns>角色等级上限</returns>
	public int GetRoleMaxLevel()
	{
		return 5;
	}
	
	//查询当前角色等级
	public int GetRoleLevel(int roleId)
	{
		// Levels are kept in PlayerPrefs under "RoleLevel" plus the id, and default to 1 when no
		// value is stored.
		return PlayerPrefs.GetInt("RoleLevel"+roleId,1);
	}

	//升级到角色等级上限
	public void UpgradeMax(int roleId)
	{
		// Jumps straight to the cap from GetRoleMaxLevel, then rebuilds the boat and role in a
		// running game so the new level shows.
		PlayerPrefs.SetInt("RoleLevel"+roleId,GetRoleMaxLevel());
		if (RowingControl.instance != null)
		{
			RowingControl.instance.rowingBoatControl.shipControl.CreateBoatAndRole(true);
		}
	}

	//升级
	public void UpgradeRole(int roleId)
	{
		// Adds one to the stored level without checking it against GetRoleMaxLevel; PayUpgradeRole
		// only calls this for current levels 1 to 4.
		PlayerPrefs.SetInt("RoleLevel"+roleId,GetRoleLevel(roleId)+1);

		GameObject upgradePanel = LTUIManager.instance.GetPanel("UpgradePanel");
		// Flush is sent only while the upgrade panel is shown, so hidden panels are not refreshed
		// here.
		if(upgradePanel != null && upgradePanel.activeSelf)
		{
			upgradePanel.SendMessage("Flush");
		}

		if (RowingControl.instance != null)
		{
			RowingControl.instance.rowingBoatControl.shipControl.CreateBoatAndRole(true);
		}
		
	}

	//获取角色数量
	public int GetRolesNum()
	{
		return 5;
	}
	
	//获取所有角色模型
	public GameObject[] GetRolesModel()
	{
		return LTUITest.instance.GetRolesModel();
	}
	
	//根据Id获取对应角色模型
	public GameObject GetRoleModelById(int id)
	{
		return LTUITest.instance.GetRoleModelById(id);
	}

	//获取玩家2模型
	public GameObject GetPlayer2Model()
	{
		return LTUITest.instance.GetPlayer2Model();
	}

	//获取玩家3模型
	public GameObject GetPlayer3Model()
	{
		return LTUITest.instance.GetPlayer3Model();
	}

	//获取最高级角色模型
	public GameObject GetMaxRoleModel()
	{
		return LTUITest.instance.GetMaxRoleModel();
	}
	
	//获取对应等级船模型
	public GameObject GetBoatModelByLevel(int level)
	{
		return LTUITest.instance.GetBoatModelByLevel(level);
	}

	/// <summary>
	/// Starts at 0 and is not saved, so the choice resets on each new instance; GotoMenuScene may
	/// overwrite it at random.
	/// </summary>
	private int SelectRoleId; 
	//选择角色
	public void SelectRole(int roleId)
	{
		this.SelectRoleId = roleId;
	}

	//获取已选角色
	public int GetSelectedRoleId()
	{
		return SelectRoleId;
	}
	#endregion

	#region 道具管理
	//查询道具剩余个数
	public int GetPropNum(PropType type)
	{
		// Prop counts are item quantities keyed by the PropType value cast to an item id.
		return ItemManager.instance.GetItemById((int)type).quantity;
	}

	//改变道具个数
	public void AddPropNum(PropType type, int num)
	{
		ItemManager.instance.AddItem((int)type,num);
	}

	//使用道具
	public void UseProp(PropType type)
	{
		// Takes one from the count via AddPropNum and does not check that any are left.
		AddPropNum(type,-1);
	}

	//查询道具是否生效
	public bool IsPorpActive(PropType type)
	{
		return true;
	}

	public float GetPropProgress(PropType type)
	{
		return 0.5f;
	}
	#endregion

	#region 玩家虚拟货币管理

	public int GetPlayerCurrency(CurrencyType type)
	{
		// Currencies are item quantities keyed by the CurrencyType value, in the same way as
		// props.
		return ItemManager.instance.GetItemById((int)type).quantity;
	}
	
	public void AddPlayerCurrency(CurrencyType type, int num)
	{
		ItemManager.instance.AddItem((int)type, num);
	}

	public bool CostCurrency(CurrencyType type, int num)
	{
		// Spends only when the balance is at least num: 30 of 30 succeeds and leaves 0, while 29
		// fails with no change.
		if(GetPlayerCurrency(type) >= num)
		{
			AddPlayerCurrency(type,-num);
			return true;
		}
		return false;
	}
	#endregion

	#region 关卡流程管理

	public void PauseGame()
	{
		GC.Collect();

		// The pause is set through the shared Master.gameState, which other game code reads, along
		// with pausing the background music.
		Master.gameState = GameState.Pause;
		MusicManager.instance.PauseBGM();
	}

	public void ResumeGame()
	{
		Master.gameState = GameState.Running;
		MusicManager.instance.PlayBGM();
	}

	public void PlayerResurrection()
	{
		// Both resurrect and game-over panels are hidden before the run panel shows, so
		// resurrection works from either screen.
		LTUIManager.instance.HidePanel("ResurrectPanel",false);
		LTUIManager.instance.HidePanel("GameOverPanel",false);
		LTUIManager.instance.ShowPanel("GameRunPanel",0);
		RowingControl.instance.Resurrection();
	}

	public void PlayerCancelSurrection()
	{
		LTUIManager.instance.HidePanel("ResurrectPanel",false);
		LTUIManager.instance.ShowPanel("GameOverPanel",0);
		// Restores normal time scale so the game-over screen runs even if the game was slowed
		// during the resurrect prompt.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Handle of the scene load in progress, shared by the two load coroutines and
	/// GetLevelLoadProgress.
	/// </summary>
	AsyncOperation async;
	public void GotoGameScene()
	{
		DevieceLogManager.instance.sendStepLog(5);
		StartCoroutine(LoadGameScene());
	}

	private IEnumerator LoadGameScene()
	{
		// Setting loadScene to 2 makes GetLevelLoadProgress use the split 0.6 / 0.4 progress
		// formula during game-scene loading.
		loadScene = 2;
		LTUIManager.instance.ShowPanel("LoadGameScenePanel",0);
		// Scene index 2 is the game scene; the coroutine only waits for it and leaves hiding the
		// loading panel to other code.
		async = Application.LoadLevelAsync(2);
		yield return async;
	}

	private int loadScene = 1;
	public delegate void OnMenuSceneLoaded();
	public OnMenuSceneLoaded callBack;
	public void GotoMenuScene(OnMenuSceneLoaded _callBack = null)
	{
        // Range(0, 2) yields 0 or 1, so half the time the selected role is changed. If the Role5
        // item is not owned, role 4 is picked; otherwise a random role from 0 to 4 is chosen.
        int r = UnityEngine.Random.Range(0, 2);
        if (r == 1)
        {
            if (ItemManager.instance.GetItemById(ItemID.Role5).quantity == 0)
            {
                SelectRole(4);
            }
            else
            {
                SelectRole(UnityEngine.Random.Range(0, 5));
            }
        }
        
	
		// Resets time scale before loading, since a paused or slowed run would otherwise carry
		// over into the menu.
		Time.timeScale = 1f;
		// Kept in a field so the coroutine can call it after the load ends; passing null leaves
		// nothing to call.
		callBack = _callBack;
		StartCoroutine(LoadMenuScene());
	}

	private IEnumerator LoadMenuScene()
	{
		loadScene = 1;
		LTUIManager.instance.ShowPanel("LoadGameScenePanel",0);
		async = Application.LoadLevelAsync(1);
		yield return async;
		// Runs only after the async load completes, so the loading panel stays up for the whole
		// menu load.
		LTUIManager.instance.HidePanel("LoadGameScenePanel",false);

		MusicManager.instance.PlayMenuBGM();

		// State is reset before the callback runs, so the callback sees the menu state None.
		Master.gameState = GameState.None;

		if(callBack != null)
		{	
			callBack();
		}
	}
	
	/// <summary>
	/// Must not be called before a load has started, because both branches that read async need it
	/// to be set.
	/// </summary>
	public float GetLevelLoadProgress()
	{
		if(loadScene == 1)
		{
			return async.progress;
		}
		else if(AssetManager.instance != null)
		{
			// During a game-scene load with AssetManager present, asset loading fills the last
			// 40%: at loadedAssetPercent 0.5 this returns 0.6 + 0.2 = 0.8.
			return 0.6f + AssetManager.instance.loadedAssetPercent * 0.4f;
		}
		// Before AssetManager exists, the scene load itself maps onto 0 to 0.6, so progress 0.5
		// shows as 0.3.
		return async.progress * 0.6f;
	}
	#endregion


	#region 相关网络接口

	public string GetAboutInfo()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance is mute.
	/// </summary>
	public bool IsMute
	{
		set
		{
			Debug.Log("set:" + value);
			// Stored as 1 or 0 under "IsMute" and read back with a default of 0, so the game is
			// unmuted until a value is saved.
			PlayerPrefs.SetInt("IsMute", value ? 1 : 0);
		}
		get
		{
			Debug.Log("get:" + (PlayerPrefs.GetInt("IsMute", 0) == 1));
			return PlayerPrefs.GetInt("IsMute", 0) == 1;
		}
	}

	/// <summary>
	/// 支付解锁角色
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public void PayUnlockRole(int roleId)
	{
		// Role 0 needs no payment, role 4 is bought only through a direct charge, and roles 1 to 3
		// try owned items or currency first.
		switch(roleId)
		{
			case 0:
				break;
			case 1:
                // Role 1 can be unlocked with 50 of item 54, which takes priority over diamonds;
                // the role is unlocked before the items are deducted.
                if (ItemManager.instance.GetItemById(54).quantity >= 50)
                {
                    UnlockRole(1);
                    ItemManager.instance.AddItem(54, -50);
                }
                else
                if(CostCurrency(CurrencyType.Diamond,30))
            {
					UnlockRole(1);
                AldeniaManager.instance.logSender.sendCurrencyCostLog(101, 0);
                SDKManager.instance.sdkInstance.buy("解锁冲浪小新", 1, "钻石", 30);
                }
				else
				{
					if(AldeniaManager.instance.aldeniaSDK.needPaymentConfirm)
					{
						BuyDiamondUI.type = 1;
						LTUIManager.instance.ShowPanel("BuyDiamondAlertView");
					}
					else
					{
						PaymentManager.instance.StartPayment(ChargeID.Diamond70);
					}
					// Recording UnlockRole1 lets OnBuyCurrencySuccess call PayUnlockRole(1) again
					// after the diamonds arrive.
					buyCurrencyTarget = BuyCurrencyTarget.UnlockRole1;
				}
				break;
			
			case 2:
                // Role 2 follows the same pattern as role 1 with 80 of item 55, or 60 diamonds as
                // the fallback.
                if (ItemManager.instance.GetItemById(55).quantity >= 80)
                {
                    UnlockRole(2);
                    ItemManager.instance.AddItem(55, -80);
                }
                else
                if (CostCurrency(CurrencyType.Diamond, 60))
            {
                AldeniaManager.instance.logSender.sendCurrencyCostLog(102, 0);
					UnlockRole(2);
                SDKManager.instance.sdkInstance.buy("解锁好学生小新", 1, "钻石", 60);
                }
				else
				{
					if(AldeniaManager.instance.aldeniaSDK.needPaymentConfirm)
					{
						BuyDiamondUI.type = 1;
						LTUIManager.instance.ShowPanel("BuyDiamondAlertView");
					}
					else
					{
						PaymentManager.instance.StartPayment(ChargeID.Diamond70);
					}
				buyCurrencyTarget = BuyCurrencyTarget.UnlockRole2;
				}
				break;
				
			case 3:
                // Role 3 costs coins only, so the shortfall path offers a coin purchase rather
                // than diamonds.
                if (CostCurrency(CurrencyType.Coin, 50000))
            {
                AldeniaManager.instance.logSender.sendCurrencyCostLog(103, 0);
					UnlockRole(3);
                SDKManager.instance.sdkInstance.buy("解锁呱呱小新", 1, "金币", 50000);
                }
				else
				{
					if(AldeniaManager.instance.aldeniaSDK.needPaymentConfirm)
					{
						BuyCoinUI.type = 1;
					LTUIManager.instance.ShowPanel("BuyCoinAlertView");
					}
					else
					{
						PaymentManager.instance.StartPayment(ChargeID.Gold60000);
					}
				buyCurrencyTarget = BuyCurrencyTarget.UnlockRole3;
				}
				break;
			
			case 4:
				PaymentManager.instance.StartPayment(ChargeID.UnlockRole5);
				break;
		}
	}

	/// <summary>
	/// 支付升级角色
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public void PayUpgradeRole(int roleId)
	{
		// Stored before anything else because OnPaymentSuccess and OnBuyCurrencySuccess upgrade
		// whatever role this field holds.
		upgradeRoleId = roleId;
		int curLevel = GetRoleLevel(roleId);
		// Cost depends on the current level: 1 costs 1000 coins, 2 needs a direct charge, 3 costs
		// 60 diamonds and 4 costs 120 diamonds. Level 5 or any other value matches no case and
		// does nothing.
		switch(curLevel)
		{
			case 1:
                if (CostCurrency(CurrencyType.Coin, 1000))
            {
                // The log id encodes role and target level: role 2 moving to level 2 logs 900 + 3
                // × 10 + 2 = 932.
                AldeniaManager.instance.logSender.sendCurrencyCostLog(900 + (roleId + 1) * 10 + 2, 0);
					UpgradeRole(roleId);
                SDKManager.instance.sdkInstance.buy("升级角色" + (roleId + 1) + "到2级", 1, "金币", 1000);
                }
				else
				{
					if(AldeniaManager.instance.aldeniaSDK.needPaymentConfirm)
					{
						BuyCoinUI.type = 0;
						LTUIManager.instance.ShowPanel("BuyCoinAlertView",2000);
					}
					else
					{
						PaymentManager.instance.StartPayment(ChargeID.Gold10000);
					}
					buyCurrencyTarget = BuyCurrencyTarget.UpgradeRole;
				}
				break;
			case 2:
				// No currency path exists for level 2 to 3; the upgrade happens in
				// OnPaymentSuccess under UpgradeRole2_3.
				PaymentManager.instance.StartPayment(ChargeID.UpgradeRole2_3);
				break;
			case 3:
                if (CostCurrency(CurrencyType.Diamond, 60))
            {
                AldeniaManager.instance.logSender.sendCurrencyCostLog(900 + (roleId + 1) * 10 + 4, 0);
					UpgradeRole(roleId);
                SDKManager.instance.sdkInstance.buy("升级角色" + (roleId + 1) + "到4级", 1, "钻石", 60);
                }
				else
				{
					if(AldeniaManager.instance.aldeniaSDK.needPaymentConfirm)
					{
						BuyDiamondUI.type = 1;
						LTUIManager.instance.ShowPanel("BuyDiamondAlertView",2000);
					}
					else
					{
						PaymentManager.instance.StartPayment(ChargeID.Diamond70);
					}
					buyCurrencyTarget = BuyCurrencyTarget.UpgradeRole;
				}
				break;
			case 4:
                if (CostCurrency(CurrencyType.Diamond, 120))
            {
                AldeniaManager.instance.logSender.sendCurrencyCostLog(900 + (roleId + 1) * 10 + 5, 0);
					UpgradeRole(roleId);
                SDKManager.instance.sdkInstance.buy("升级角色" + (roleId + 1) + "到5级", 1, "钻石", 120);
                }
				else
				{
					if(AldeniaManager.instance.aldeniaSDK.needPaymentConfirm)
					{
						BuyDiamondUI.type = 2;
						LTUIManager.instance.ShowPanel("BuyDiamondAlertView",2000);
					}
					else
					{
						PaymentManager.instance.StartPayment(ChargeID.Diamond180);
					}
					buyCurrencyTarget = BuyCurrencyTarget.UpgradeRole;
				}
				break;
		}
	}

	/// <summary>
	/// 支付升级角色到最高级
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public void PayMaxLevelUpgradeRold(int roleId)
	{
		upgradeRoleId = roleId;
		// Only records the role and starts the charge; the upgrade happens in OnPaymentSuccess
		// under UpgradeRoleMax.
		PaymentManager.instance.StartPayment(ChargeID.UpgradeRoleMax);
	}

	/// <summary>
	/// 支付玩家复活
	/// </summary>
	public void PayPlayerResurrection(bool isInGameOver = false)
	{
        // Saved before paying so the charge path in OnPaymentSuccess can log 804 rather than 802,
        // just as this method logs 803 rather than 800.
        resurrectInGameOver = isInGameOver;
        if (CostCurrency(CurrencyType.Diamond, 10))
        {
			PlayerResurrection();
            if (resurrectInGameOver)
            {
                AldeniaManager.instance.logSender.sendCurrencyCostLog(803, (int)RowingControl.instance.playerFlags.runDistance);
            }
            else
            {
                AldeniaManager.instance.logSender.sendCurrencyCostLog(800, (int)RowingControl.instance.playerFlags.runDistance);
            }
            SDKManager.instance.sdkInstance.buy("死亡复活", 1, "钻石", 10);
        }
        else
        {
            // Without 10 diamonds the charge is started directly; its success handler revives the
            // player and also grants 10 diamonds.
            PaymentManager.instance.StartPayment(ChargeID.Resurrection);
        }
	}

    private bool resurrectInGameOver = false;

	/// <summary>
	/// 支付购买道具
	/// </summary>
	/// <param name="type">Type.</param>
	public void PayBuyProp(PropType type)
	{
		// Shark sprint gives 2 uses for 20 diamonds and other props give 4 for 20; double coin
		// skips currency and always goes to a charge.
		if(type == PropType.StartRideShark)
		{
			if(CostCurrency(CurrencyType.Diamond,20))
			{
				AddPropNum(PropType.StartRideShark,2);
				GameObject gameRunPanel = LTUIManager.instance.GetPanel("GameRunPanel");
				if(gameRunPanel != null && gameRunPanel.activeSelf)
				{
					// When the run panel is visible, the bought prop is used at once instead of
					// only being added to stock.
					gameRunPanel.SendMessage("UseProp",type);
				}
                SDKManager.instance.sdkInstance.buy("鲨鱼冲刺", 2, "钻石", 20);
				AldeniaManager.instance.logSender.sendCurrencyCostLog(3, 0);
			}
			else
			{
				// The current state is saved in preGameState before pausing so the Diamond20 and
				// DoubleCoin success paths can restore it.
				Master.preGameState = Master.gameState;
				Master.gameState = GameState.Pause;
				Debug.Log(Master.preGameState);
				BuyDiamondUI.type = 3;
				LTUIManager.instance.ShowPanel("BuyDiamondAlertView");
				buyCurrencyTarget = BuyCurrencyTarget.RideShark;
			}
		}
		else if(type == PropType.DoubleCoin)
		{
			Master.preGameState = Master.gameState;
			Master.gameState = GameState.Pause;
			buyCurrencyTarget = BuyCurrencyTarget.DoubleCoinInGameRun;
			// The game stays paused until OnPaymentSuccess restores preGameState or
			// OnPaymentFailed sets it back to Running.
			PaymentManager.instance.StartPayment(ChargeID.DoubleCoin);
		}
		else 
		{
			if(CostCurrency(CurrencyType.Diamond,20))
			{
				AddPropNum(type,4);
				GameObject gameRunPanel = LTUIManager.instance.GetPanel("GameRunPanel");
				if(gameRunPanel != null && gameRunPanel.activeSelf)
				{
					gameRunPanel.SendMessage("UseProp",type);
				}
                SDKManager.instance.sdkInstance.buy(ItemManager.instance.GetItemById((int)type).itemName, 4, "钻石", 20);
				AldeniaManager.instance.logSender.sendCurrencyCostLog((int)type, 0);
			}
			else
			{
				Master.preGameState = Master.gameState;
				Master.gameState = GameState.Pause;
				Debug.Log(Master.preGameState);
				// Only magnet and shield set their own view type and target; other prop types
				// leave the previous BuyDiamondUI.type and buyCurrencyTarget as they were.
				if(type == PropType.Magnet)
				{
					BuyDiamondUI.type = 4;
				}
				else if(type == PropType.Shield)
				{
					BuyDiamondUI.type = 5;
				}
				LTUIManager.instance.ShowPanel("BuyDiamondAlertView");

				if(type == PropType.Magnet)
				{
					buyCurrencyTarget = BuyCurrencyTarget.UseMagnet;
				}
				else if(type == PropType.Shield)
				{
					buyCurrencyTarget = BuyCurrencyTarget.UseShield;
				}
			}
		}
	}

	/// <summary>
	/// 在商店购买道具
	/// </summary>
	/// <param name="type">Type.</param>
	public void PayBuyPropInStore(PropType type)
	{
		// Store purchases add stock and show a tip instead of using the prop. Their targets call
		// this method again once diamonds arrive.
		switch(type)
		{
			case PropType.Magnet:
				if(CostCurrency(CurrencyType.Diamond,20))
				{
					AddPropNum(PropType.Magnet,4);
					LTUIManager.instance.showAlertTip("获得4个吸铁石");
                    SDKManager.instance.sdkInstance.buy("吸铁石", 4, "钻石", 20);
                    AldeniaManager.instance.logSender.sendCurrencyCostLog(1, 0);
                }
				else
				{
					Master.preGameState = Master.gameState;
					Master.gameState = GameState.Pause;
					BuyDiamondUI.type = 4;
					LTUIManager.instance.ShowPanel("BuyDiamondAlertView");
					buyCurrencyTarget = BuyCurrencyTarget.BuyMagnetInStore;
				}
				break;
			case PropType.Shield:
				if(CostCurrency(CurrencyType.Diamond,20))
				{
					AddPropNum(PropType.Shield,4);
					LTUIManager.instance.showAlertTip("获得4个护盾");
                    AldeniaManager.instance.logSender.sendCurrencyCostLog(2, 0);
                    SDKManager.instance.sdkInstance.buy("护盾", 4, "钻石", 20);
                }
				else
				{
					Master.preGameState = Master.gameState;
					Master.gameState = GameState.Pause;
					BuyDiamondUI.type = 5;
					LTUIManager.instance.ShowPanel("BuyDiamondAlertView");
					buyCurrencyTarget = BuyCurrencyTarget.BuyShieldInStore;
				}
				break;
			case PropType.StartRideShark:
				if(CostCurrency(CurrencyType.Diamond,20))
				{
					AddPropNum(PropType.StartRideShark,2);
					LTUIManager.instance.showAlertTip("获得2个鲨鱼冲刺");
                    AldeniaManager.instance.logSender.sendCurrencyCostLog(3, 0);
                    SDKManager.instance.sdkInstance.buy("鲨鱼冲刺", 2, "钻石", 20);
                }
				else
				{
					Master.preGameState = Master.gameState;
					Master.gameState = GameState.Pause;
					BuyDiamondUI.type = 3;
					LTUIManager.instance.ShowPanel("BuyDiamondAlertView");
					buyCurrencyTarget = BuyCurrencyTarget.BuyRideSharkInStore;
				}
				break;
		}
	}

	/// <summary>
	/// 在商店支付
	/// </summary>
	/// <param name="chargeId">Charge identifier.</param>
	public void PayBuyStoreGoods(ChargeID chargeId)
	{
		// Cleared so a store purchase does not replay an action still recorded from an earlier
		// shortfall.
		buyCurrencyTarget = BuyCurrencyTarget.None;
		PaymentManager.instance.StartPayment(chargeId);
	}
    public enum BuyCurrencyTarget
    {
        None,
        RideShark,
        UseMagnet,
        UseShield,
        UnlockRole1,
        UnlockRole2,
        UnlockRole3,
        UnlockRole4,
        UpgradeRole,
        DoubleCoinInGameRun,
		BuyRideSharkInStore,
		BuyMagnetInStore,
		BuyShieldInStore,
        BuyDiamond20OnResurrect,
        BuyDiamond70OnResurrect,
		BuyDiamond180OnResurrect,
    }
    #endregion
    #region 支付回调接口


    /// <summary>
    /// chargeCash, chargeNum and propsName are parallel arrays with 13 entries each. They are
    /// indexed by (int)chargeId − 1, so a ChargeID with value 1 reads the first entry of each.
    /// </summary>
    private int[] chargeCash = new int[]
	                           {
                                   6, 2, 3, 12, 12, 
		2,6,12,30, 2,4,6, 6
	};

	private int[] chargeNum = new int[] 
	{ 
		1, 1, 1, 1, 1, 
		1,1,1,1,1,1,1,1
	};

    private string[] propsName = new string[]
    {
        "解锁动感小新",
        "死亡复活（送10钻石）",
        "升级人物到3级",
        "一键满级",
        "永久双倍金币（送5万金币）",

        "20钻石",
        "70钻石",
        "180钻石",
        "600钻石",

        "10000金币",
        "30000金币",
        "60000金币",
        "大礼包"
    };

    /// <summary>
    /// Only the double-coin charge has a failure path; it sets a paused game back to Running
    /// directly rather than to preGameState.
    /// </summary>
    public void OnPaymentFailed(ChargeID chargeId)
	{
		switch(chargeId)
		{
			case ChargeID.DoubleCoin:
				if(Master.gameState == GameState.Pause)
				{
					Master.gameState = GameState.Running;
				}
				break;
		}
	}

	/// <summary>
	/// Set by PayUpgradeRole and PayMaxLevelUpgradeRold and read when an upgrade charge or currency
	/// purchase completes.
	/// </summary>
	private int upgradeRoleId;

	public void OnPaymentSuccess(ChargeID chargeId)
	{
		switch(chargeId)
		{
			case ChargeID.UpgradeRole2_3:
				UpgradeRole(upgradeRoleId);
				LTUIManager.instance.GetPanel("UpgradePanel").SendMessage("Flush");
				break;

			case ChargeID.UpgradeRoleMax:
				UpgradeMax(upgradeRoleId);
				LTUIManager.instance.GetPanel("UpgradePanel").SendMessage("Flush");
				GameObject oneKeyFullLevelPanel = LTUIManager.instance.GetPanel("OneKeyFullLevelPanel");
				if(oneKeyFullLevelPanel != null && oneKeyFullLevelPanel.activeSelf)
				{
					LTUIManager.instance.HidePanel("OneKeyFullLevelPanel",false);
				}
				break;

			case ChargeID.UnlockRole5:
				UnlockRole(4);
				break;

			case ChargeID.Resurrection:
				PlayerResurrection();
				AddPlayerCurrency(CurrencyType.Diamond, 10);
                if (resurrectInGameOver)
                {
                    AldeniaManager.instance.logSender.sendCurrencyCostLog(804, (int)RowingControl.instance.playerFlags.runDistance);
                }
                else
                {
                    AldeniaManager.instance.logSender.sendCurrencyCostLog(802, (int)RowingControl.instance.playerFlags.runDistance);
                }
                break;

			case ChargeID.DoubleCoin:
				// Restores the state saved when PayBuyProp paused for the double-coin charge.
				Master.gameState = Master.preGameState;
				ItemManager.instance.AddItem(ItemID.DoubleCoin,1);
				// The per-run flag is set only while a run exists; the permanent effect is the
				// DoubleCoin item added just above.
				if(RowingControl.instance != null && playerFlags != null)
				{
					playerFlags.isDoubleCoin = true;
				}

				GameObject storePanel = LTUIManager.instance.GetPanel("StorePanel");
				// With the store open, the store UI plays its coin animation. Otherwise 50000
				// coins are added here and OnBuyCurrencySuccess runs; when the target is
				// DoubleCoinInGameRun, it takes the 50000 back, for a net change of zero.
				if(storePanel != null && storePanel.activeSelf)
				{
					storePanel.GetComponent<StoreUI>().ShowCoinAnim();
				}
				else
				{
					AddPlayerCurrency(CurrencyType.Coin, 50000);
					OnBuyCurrencySuccess();
					LTUIManager.instance.HidePanel("BuyCoinAlertView",false);
				}
				break;

			case ChargeID.Diamond20:
				// Of the diamond packages, only this one restores preGameState, which matches the
				// pause set in PayBuyProp and PayBuyPropInStore.
				Master.gameState = Master.preGameState;
				AddPlayerCurrency(CurrencyType.Diamond, 20);
				LTUIManager.instance.HidePanel("BuyDiamondAlertView",false);
				// Currency is added before OnBuyCurrencySuccess so the replayed action's
				// CostCurrency check sees the new balance.
				OnBuyCurrencySuccess();
				break;

			case ChargeID.Diamond70:
				AddPlayerCurrency(CurrencyType.Diamond, 70);
				LTUIManager.instance.HidePanel("BuyDiamondAlertView",false);
				OnBuyCurrencySuccess();
				break;

			case ChargeID.Diamond180:
				AddPlayerCurrency(CurrencyType.Diamond, 180);
				LTUIManager.instance.HidePanel("BuyDiamondAlertView",false);
				OnBuyCurrencySuccess();
				break;

			// The 600-diamond, 30000-coin and gift box packages only grant goods and never replay
			// a recorded action.
			case ChargeID.Diamond600:
				AddPlayerCurrency(CurrencyType.Diamond, 600);
				break;

			case ChargeID.Gold10000:
				AddPlayerCurrency(CurrencyType.Coin, 10000);
				LTUIManager.instance.HidePanel("BuyCoinAlertView",false);
				OnBuyCurrencySuccess();
				break;
			
			case ChargeID.Gold30000:
				AddPlayerCurrency(CurrencyType.Coin, 30000);
				break;
			
			case ChargeID.Gold60000:
				AddPlayerCurrency(CurrencyType.Coin, 60000);
				LTUIManager.instance.HidePanel("BuyCoinAlertView",false);
				OnBuyCurrencySuccess();
				break;

			case ChargeID.GiftBox:
				LTUIManager.instance.showAlertTip("获得护盾x5 \n吸铁石x5 \n鲨鱼冲刺x5 \n钻石x20");
				AddPropNum(PropType.Shield,5);
				AddPropNum(PropType.Magnet,5);
				AddPropNum(PropType.StartRideShark,5);
				AddPlayerCurrency(CurrencyType.Diamond,20);
				break;
		}
		// Runs after every case, including unmatched charge ids, so the sale record, payment log
		// and SDK report are sent for each successful charge.
		PaymentManager.instance.AddNewCharge(chargeCash[(int)chargeId - 1]);
        AldeniaManager.instance.logSender.sendPaymentLog((int)chargeId);
        SDKManager.instance.sdkInstance.pay(chargeCash[(int)chargeId - 1], chargeNum[(int)chargeId - 1],propsName[(int)chargeId - 1], 1);
    }

	public void OnBuyCurrencySuccess()
	{
		// Replays the action recorded in buyCurrencyTarget; the target is not cleared afterwards,
		// so it stays set until another purchase overwrites it.
		switch(buyCurrencyTarget)
		{
			case BuyCurrencyTarget.RideShark:
				LTUIManager.instance.GetPanel("GameRunPanel").SendMessage("UseProp",PropType.StartRideShark);
				break;

			case BuyCurrencyTarget.UseMagnet:
				LTUIManager.instance.GetPanel("GameRunPanel").SendMessage("UseProp",PropType.Magnet);
				break;
			
			case BuyCurrencyTarget.UseShield:
				LTUIManager.instance.GetPanel("GameRunPanel").SendMessage("UseProp",PropType.Shield);
				break;

			case BuyCurrencyTarget.UnlockRole1:
				// Calls the pay method again instead of unlocking outright, so the purchased
				// currency is actually spent.
				PayUnlockRole(1);
				break;
			
			case BuyCurrencyTarget.UnlockRole2:
				PayUnlockRole(2);
				break;
			
			case BuyCurrencyTarget.UnlockRole3:
				PayUnlockRole(3);
				break;
			
			case BuyCurrencyTarget.UpgradeRole:
				PayUpgradeRole(upgradeRoleId);
				break;
			
			case BuyCurrencyTarget.DoubleCoinInGameRun:
				// Coins are taken back here because the DoubleCoin success path added 50000 before
				// calling this method.
				AddPlayerCurrency(CurrencyType.Coin, -50000);
				LTUIManager.instance.GetPanel("GameRunPanel").SendMessage("UseProp", PropType.DoubleCoin);
				Debug.Log("BuyCurrencyTarget DoubleCoinInGameRun ");
				break;
				
			case BuyCurrencyTarget.BuyMagnetInStore:
				PayBuyPropInStore(PropType.Magnet);
				break;

			case BuyCurrencyTarget.BuyShieldInStore:
				PayBuyPropInStore(PropType.Shield);
				break;

			case BuyCurrencyTarget.BuyRideSharkInStore:
				PayBuyPropInStore(PropType.StartRideShark);
				break;
                
			case BuyCurrencyTarget.BuyDiamond20OnResurrect:
				LTUIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel",false);
                // Adds 10 diamonds and then calls PayPlayerResurrection, which spends 10 if the
                // balance allows, so with an empty balance the revive is free; the 70 and 180
                // cases add 40 and 70 diamonds in the same way.
                AddPlayerCurrency(CurrencyType.Diamond, 10);
				PayPlayerResurrection();
				break;

			case BuyCurrencyTarget.BuyDiamond70OnResurrect:
				LTUIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel",false);
                AddPlayerCurrency(CurrencyType.Diamond, 40);
				PayPlayerResurrection();
				break;

			case BuyCurrencyTarget.BuyDiamond180OnResurrect:
				LTUIManager.instance.HidePanel("BuyDiamondTipOnResurrection12Panel",false);
                AddPlayerCurrency(CurrencyType.Diamond, 70);
                PayPlayerResurrection();
				break;
		}
	}
    #endregion
}
