/*
 * Drives the in-run HUD. Each frame, Update copies distance, score, coin and diamond values from
 * the player flags and the UI interface into labels and fires distance banners. LateUpdate fills
 * the power-up cooldown icons. OnEnable caches the player flags, camera and power-up manager, and
 * Flush loads the hearts and prop counts, so the per-frame code relies on OnEnable having run.
 * Reward events start fly-in coroutines that move a sprite from the boat's screen position or the
 * centre toward a HUD icon, pulse that icon, then credit coins or items. Prop buttons spend a held
 * prop or fall back to a purchase.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameRunUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other code reaches the HUD through this static field; a later Awake on
	/// another instance replaces it.
	/// </summary>
	public  static GameRunUI instance;
	public Transform Hearts;	
	public GameObject[] boxObjects;
	public UILabel shieldNum;
	public UILabel magnetNum;
	public UILabel ridesharkNum;
	/// <summary>
	/// maxLife is the role level and sets how many hearts are active; curLife is the boat's health
	/// and sets how many of them are full.
	/// </summary>
	int maxLife;
    int curLife;
    int roleId;	
	PlayerFlags playerFlags;
	Camera Cam;
	public UILabel currentCoin;
	public UILabel currentScore;
	public UILabel currentDiamond;
    public UILabel currentDistance;
    public GameObject Gold50Particle;
	public GameObject Gold100Particle;
	public GameObject BrokeSmoke;
	public GameObject distancePanel;
	public UILabel distanceLabel;
	public GameObject doubleCoinObj;
    public UISprite coinObj;
	public UISprite toyCardSprite;
	public GameObject goldIcon;

	public GameObject bxIcon;
	public UISprite baoxiangSprite;
	public UISprite bingganSprite;
	public UISprite coinBagSprite;
	public UISprite propItemSprite;
	public UISprite xiaobaiSprite;
	public UILabel bxNumLabel;

	public UISprite magnetSprite;

	public UISprite shieldSprite;

	public UISprite rideSharkSprite;

	public GameObject sharkPanel;
	public GameObject[] sharkIcons;

	public GameObject targetPet;
	public UILabel targetDistance;
	
	public PowerupManager powerUpManager;

	public UISprite MagnetCDIcon;
	public UISprite ShieldCDIcon;
	public UISprite SharkCDIcon;

	void Awake()
	{
		instance = this;
	}
	
	void OnEnable()
	{
		// Flush must run before anything reads maxLife or curLife, because it sets maxLife to the
		// selected role's level and curLife to the boat's remaining lives.
		Flush();
		 playerFlags = RowingControl.instance.playerFlags;
		Cam = CameraFollowSc.self.camera;
		toyCardSprite.gameObject.SetActive(false);
		HideDistancePanel();
		powerUpManager = PowerupManager.instance;		
		UpdateSharkPanel();
		UpdateTargetPet();
	}

	public void UpdateTargetPet()
	{
		// The target-pet marker shows only while the current random mission is the Xiaobai type;
		// Update hides it again once the run passes the target distance.
		targetPet.SetActive(RandomMissionManager.instance.curMissionType == RandomMissionType.Xiaobai);
	}

	void ShowDistancePanel(int miter)
	{
		distancePanel.SetActive(true);
		// Every TweenPosition on the panel is rewound and re-enabled so the banner slides in again
		// for each new milestone.
		TweenPosition[] tws = distancePanel.GetComponents<TweenPosition>();
		foreach (TweenPosition tw in tws) 
		{
			tw.ResetToBeginning();
			tw.enabled = true;
		}
				
		// The label is disCheck times the step, read before Update increments disCheck: with
		// disCheck 2 and step 1000 it shows 2000米.
		distanceLabel.text = playerFlags.disCheck * miter + "米";	
	}

	public void HideDistancePanel()
	{
		distancePanel.SetActive(false);
	}
	
	void OnPlayerHurt(int curLife)
	{
		// Only the sprites of the first maxLife hearts change here; which hearts are active stays
		// as UpdateHearts last set it, with the maxLife from the last Flush.
		for(int i=0; i<maxLife; i++)
		{
			Hearts.FindChild("heart" + (i+1)).GetComponent<UISprite>().spriteName = i < curLife ? "xr_manxin" : "xr_kongxin";
			Hearts.FindChild("heart" + (i+1)).GetComponent<UISprite>().MakePixelPerfect();
		}
	}
	
	void Flush()
	{
		roleId = LTUIInterface.instance.GetSelectedRoleId();
		maxLife = LTUIInterface.instance.GetRoleLevel(roleId );
		curLife = RowingControl.instance.healthy.HealthyValue;
		UpdateHearts();
		
		
		magnetNum.text = LTUIInterface.instance.GetPropNum(PropType.Magnet) + "";
		shieldNum.text = LTUIInterface.instance.GetPropNum(PropType.Shield) + "";
		ridesharkNum.text = LTUIInterface.instance.GetPropNum(PropType.StartRideShark) + "";
		// A box count of zero leaves the label blank instead of showing 0.
		bxNumLabel.text = ItemDropMgr.GetBoxCount() > 0 ? ItemDropMgr.GetBoxCount().ToString() : string.Empty;
	}
	
	public void ShowGold50(GameObject obj)
	{
		Vector3 targetPos = Cam.WorldToScreenPoint (RowingControl.instance.rowingBoatControl.Child.position);		
		// WorldToScreenPoint measures pixels from the bottom-left corner; subtracting half the
		// screen size moves the origin to the centre, and 200 lifts the effect above the boat.
		// Example: a 1280x720 screen with the boat at (640, 360) gives (0, 200, 0).
		targetPos = new Vector3 (targetPos.x - Screen.width * 0.5f, 
		                         targetPos.y - Screen.height * 0.5f + 200, 
		                         0);		
        GameObject go = null;
		// The double-coin flag picks the 100 coin particle instead of the 50 one.
		if(RowingControl.instance.playerFlags.isDoubleCoin)
		{
			go = (GameObject)Instantiate(Gold100Particle);
		}
		else
		{
			go = (GameObject)Instantiate(Gold50Particle);
		}
		// Parenting under the HUD before setting localPosition makes the centred screen offset
		// apply in this transform's space.
		go.transform.parent = transform;
		go.transform.localPosition = targetPos;	
	}	
	
	public void ShowBrokenSmoke(Vector3 objPosition)
	{		    
		Vector3 targetPos = Cam.WorldToScreenPoint (objPosition);		
		targetPos = new Vector3 (targetPos.x - Screen.width * 0.5f, 
		                         targetPos.y - Screen.height * 0.5f, 
		                         0);		
		GameObject go = (GameObject)Instantiate(BrokeSmoke);	
		go.transform.parent = transform;
		go.transform.localPosition = targetPos;	
	}
	
	public void ShowRandomMissionAward(RandomMissionType type)
	{
		switch (type)
		{
		case RandomMissionType.TresureBox:
			// The box is counted before the fly-in starts; the HUD label only shows the new count
			// when MoveToBoxSprite finishes.
			ItemDropMgr.AddBox();
			PlayBoxAni();
			LTUIManager.instance.showAlertTip("获得宝箱");

			break;
		case RandomMissionType.CoinBag:
			// Starting by name lets StopCoroutine cancel a fly-in that is still running, so one
			// sprite is never moved by two coroutines at once.
			StopCoroutine("MoveToCoinBagSprite");
			StartCoroutine("MoveToCoinBagSprite");
			LTUIManager.instance.showAlertTip("获得钱袋");

			break;
		case RandomMissionType.PropItem:
			StopCoroutine("MoveToPropItemSprite");
			// The int overload of Random.Range excludes its upper bound, so type is 1, 2 or 3:
			// magnet, shield or shark.
			StartCoroutine("MoveToPropItemSprite", UnityEngine.Random.Range(1,4));
			
			break;
		case RandomMissionType.Xiaobai:
			StartCoroutine("MoveToXiaobaiSprite");
			break;
		}
	}
		
	void Update () {		
		_runDistance = (int)playerFlags.runDistance;
		// Milestones are checked only every tenth frame, and the 1000 step is tested first.
		// isPre1000 allows a single 500 banner. Example with disCheck 1: at 501 m the 500米 banner
		// shows and isPre1000 clears; at 1001 m the 1000米 banner shows and disCheck becomes 2.
		if (Time.frameCount % 10 == 0)
		{
			if (_runDistance > playerFlags.disCheck * 1000)
			{
				ShowDistancePanel(1000);
				playerFlags.disCheck++;
			}
			else if (playerFlags.isPre1000 && _runDistance > playerFlags.disCheck * 500)
			{
				ShowDistancePanel(500);
				playerFlags.isPre1000 = false;
			}
		}
		
		currentCoin.text = (cur+playerFlags.singleRoundCoin) + "";	
		currentScore.text = (int)playerFlags.runScore + "";
		currentDistance.text = _runDistance + "米";
		currentDiamond.text = LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond).ToString();		
		// While the marker is visible it shows the distance left; for example, target 3000 and
		// 2400 run gives 600米. Once the run passes the target, the marker is hidden.
		if (targetPet.activeSelf && RandomMissionManager.instance.targetDistance >= _runDistance)
		{
			targetDistance.text = (RandomMissionManager.instance.targetDistance - _runDistance).ToString() + "米";
		}
		else if (targetPet.activeSelf)
		{
			targetPet.SetActive(false);
		}
	}
	
	void LateUpdate()
	{
		// Fill amounts are set in LateUpdate, after the frame's Update calls, from the power-up
		// manager's remaining-duration percentages.
		UpdatePropCD();
	}

	void UpdatePropCD()
	{
		MagnetCDIcon.fillAmount = powerUpManager.MagnetDurationPercent();
		SharkCDIcon.fillAmount = powerUpManager.RideSharkDurationPercent();
		ShieldCDIcon.fillAmount = powerUpManager.ShieldDurationPercent();
	}

	void UpdateSharkPanel()
	{
		// This fetches the manager if the field is still null when the method runs.
		if (powerUpManager == null)
		{
			powerUpManager = PowerupManager.instance;
		}
		if (powerUpManager.powerUpItemNum > 0)
		{
			if (!sharkPanel.activeSelf)
			{
				sharkPanel.SetActive(true);
			}
			// Icons below powerUpItemNum are shown, and all of them take the current type's
			// sprite; the last shown icon replays its scale tween. Example: with 2 items, icons 0
			// and 1 show and icon 1 pulses. If the count exceeds the icon array, every icon shows
			// and none pulses.
			for (int i = 0; i < sharkIcons.Length; i++)
			{			
				sharkIcons[i].SetActive(i < powerUpManager.powerUpItemNum);
				if (powerUpManager.curPowerUpType == PowerUpItemType.Shark)
				{
					sharkIcons[i].GetComponent<UISprite>().spriteName = "yx_shayutou";
				}
				else if (powerUpManager.curPowerUpType == PowerUpItemType.Dolphin)
				{
					sharkIcons[i].GetComponent<UISprite>().spriteName = "yx_haituntou";
				}
				if (i == powerUpManager.powerUpItemNum - 1)
				{
					sharkIcons[i].GetComponent<TweenScale>().ResetToBeginning();
					sharkIcons[i].GetComponent<TweenScale>().Play();
				}
			}
		}
		else if (sharkPanel.activeSelf)
		{
			sharkPanel.SetActive(false);
		}
	}
	
	//UI Event
	void OnPause()
	{
		// Pausing only from the Running state keeps a second press from opening the pause panel
		// again.
		if( Master.gameState == GameState.Running ) {
			LTUIInterface.instance.PauseGame();
			LTUIManager.instance.ShowPanel("GamePausePanel");
		}
	}
	
	void UseMagnet()
	{
		// Prop buttons do nothing outside a running game or during the tutorial.
		if (Master.gameState != GameState.Running)
		{
			return;
		}
		if (TutorialManager.instance.isTutorial)
		{
			return;
		}
		// A held prop is consumed, equipped, its label refreshed and its use recorded on the
		// player flags; with none held, the purchase flow starts instead.
		if(LTUIInterface.instance.GetPropNum(PropType.Magnet) > 0)
		{
			LTUIInterface.instance.UseProp(PropType.Magnet);
			PowerupManager.instance.EquipMagnet();
			UpdatePropNum();
			RowingControl.instance.playerFlags.AddCostItem(ItemID.Magnet, 1);
		} else 
		{
			LTUIInterface.instance.PayBuyProp(PropType.Magnet);
		}
	}
	
	void UseShield()
	{
		if (Master.gameState != GameState.Running)
		{
			return;
		}
		if (TutorialManager.instance.isTutorial)
		{
			return;
		}
		if (LTUIInterface.instance.GetPropNum(PropType.Shield) > 0)
		{
			LTUIInterface.instance.UseProp(PropType.Shield);
			PowerupManager.instance.EquipShield();
			UpdatePropNum();
			RowingControl.instance.playerFlags.AddCostItem(ItemID.Shield, 1);
		}
		else 
		{
			LTUIInterface.instance.PayBuyProp(PropType.Shield);
		}		
	}
	
	void UseRideShark()
	{
		if (Master.gameState != GameState.Running)
		{
			return;
		}
		if (TutorialManager.instance.isTutorial)
		{
			return;
		}
		if (LTUIInterface.instance.GetPropNum(PropType.StartRideShark) > 0)
		{
			// Same flow as UseMagnet, except that the power-up starts before the prop is consumed.
			PowerupManager.instance.RideShark();
			LTUIInterface.instance.UseProp(PropType.StartRideShark);
			UpdatePropNum();
			RowingControl.instance.playerFlags.AddCostItem(ItemID.RideShard, 1);
		}
		else 
		{
			LTUIInterface.instance.PayBuyProp(PropType.StartRideShark);
		}
	}

	void UseDoubleCoin()
	{
		// The props panel is hidden before the double-coin animation plays.
		LTUIManager.instance.HidePanel("UseGamePropsPanel");
		StartCoroutine("showDoubleCoin");
	}

	IEnumerator showDoubleCoin()
	{
		doubleCoinObj.transform.localPosition = Vector3.zero;
		doubleCoinObj.transform.localScale = Vector3.one;
		doubleCoinObj.gameObject.SetActive(true);
		Vector3 targetBxPos = doubleCoinObj.transform.InverseTransformPoint(goldIcon.transform.position);
		// Each frame, Lerp moves the object a deltaTime*3 fraction of the remaining gap and
		// shrinks it toward 0.1 scale, so it slows near the gold icon and stops within 0.02 world
		// units.
		while(Vector3.Distance(doubleCoinObj.transform.position, goldIcon.transform.position) > 0.02f)
		{
			doubleCoinObj.transform.position = Vector3.Lerp(doubleCoinObj.transform.position, goldIcon.transform.position, Time.deltaTime * 3);
			doubleCoinObj.transform.localScale = Vector3.Lerp(doubleCoinObj.transform.localScale, Vector3.one * 0.1f, Time.deltaTime * 3);
			yield return 1;
		}
		doubleCoinObj.gameObject.SetActive(false);
		// The gold icon pulses to 1.1 scale for 0.2 s and back before the coins are credited.
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		// Credits half of target: 50000 * 0.5, floored, gives 25000 coins.
		LTUIInterface.instance.AddPlayerSingleRoundCurrency(CurrencyType.Coin, Mathf.FloorToInt(target * 0.5f));	
		yield return new WaitForSeconds(0.2f);
	}
	
	IEnumerator MoveToXiaobaiSprite()
	{
		Vector3 pos = Cam.WorldToScreenPoint(RowingControl.instance.rowingBoatControl.Child.position);
		xiaobaiSprite.transform.localPosition = new Vector3 (pos.x - Screen.width * 0.5f, 
		                                                    pos.y - Screen.height * 0.5f, 
		                                                    0);
		xiaobaiSprite.gameObject.SetActive(true);
		// This fly-in aims at a fixed local point instead of an icon and stops within 10 units,
		// then hides without crediting anything.
		Vector3 targetBxPos = new Vector3(0, -185, 0);
		while (Vector3.Distance(xiaobaiSprite.transform.localPosition, targetBxPos) > 10f)
		{
			xiaobaiSprite.transform.localPosition = Vector3.Lerp(xiaobaiSprite.transform.localPosition, targetBxPos, Time.deltaTime * 3);
			yield return 1;
		}
		xiaobaiSprite.gameObject.SetActive(false);
	}

	IEnumerator MoveToBoxSprite()
	{
		Vector3 pos = Cam.WorldToScreenPoint(RowingControl.instance.rowingBoatControl.Child.position);
		baoxiangSprite.transform.localPosition = new Vector3 (pos.x - Screen.width * 0.5f, 
		                                                    pos.y - Screen.height * 0.5f, 
		                                                    0);
		baoxiangSprite.gameObject.SetActive(true);
		Vector3 targetBxPos = baoxiangSprite.transform.InverseTransformPoint(bxIcon.transform.position);
		while (Vector3.Distance(baoxiangSprite.transform.position, bxIcon.transform.position) > 0.02f)
		{
			baoxiangSprite.transform.position = Vector3.Lerp(baoxiangSprite.transform.position, bxIcon.transform.position, Time.deltaTime * 3);
			yield return 1;
		}
		baoxiangSprite.gameObject.SetActive(false);
		TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		// The box label is refreshed only here, after the icon pulse, so it trails the stored
		// count during the flight.
		bxNumLabel.text = ItemDropMgr.GetBoxCount().ToString();
		
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator MoveToBingGanSprite(int type)
	{
		// Types 1 to 3 pick the food sprite, and any other value keeps the sprite from the last
		// run; every food credits 50 coins.
		if (type == 1)
		{
			bingganSprite.spriteName = "binggan";
		}
		else if (type == 2)
		{
			bingganSprite.spriteName = "hanbao";
		}
		else if (type == 3)
		{
			bingganSprite.spriteName = "xuegao";
		}
		bingganSprite.MakePixelPerfect();
		Vector3 pos = Cam.WorldToScreenPoint(RowingControl.instance.rowingBoatControl.Child.position);
		bingganSprite.transform.localPosition = new Vector3 (pos.x - Screen.width * 0.5f, 
		                                                    pos.y - Screen.height * 0.5f, 
		                                                    0);
		bingganSprite.gameObject.SetActive(true);
		Vector3 targetBxPos = bingganSprite.transform.InverseTransformPoint(goldIcon.transform.position);
		while (Vector3.Distance(bingganSprite.transform.position, goldIcon.transform.position) > 0.02f)
		{
			bingganSprite.transform.position = Vector3.Lerp(bingganSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 3);
			yield return 1;
		}
		bingganSprite.gameObject.SetActive(false);
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		if (LTUIInterface.instance != null)
		{
			LTUIInterface.instance.AddPlayerSingleRoundCurrency(CurrencyType.Coin, 50);	
		}
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator MoveToCoinBagSprite()
	{
		coinBagSprite.transform.localPosition = Vector3.zero;
		coinBagSprite.gameObject.SetActive(true);
		Vector3 targetBxPos = coinBagSprite.transform.InverseTransformPoint(goldIcon.transform.position);
		while (Vector3.Distance(coinBagSprite.transform.position, goldIcon.transform.position) > 0.02f)
		{
			coinBagSprite.transform.position = Vector3.Lerp(coinBagSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 3);
			yield return 1;
		}
		coinBagSprite.gameObject.SetActive(false);
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		
		if (LTUIInterface.instance != null)
		{
			// The int Random.Range excludes 1000, so a coin bag gives 500 to 999 coins.
			LTUIInterface.instance.AddPlayerSingleRoundCurrency(CurrencyType.Coin, UnityEngine.Random.Range(500, 1000));	
		}
		
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator MoveToPropItemSprite(int type)
	{
		// Magnet is the default target, so a type outside 1 to 3 still flies toward the magnet
		// icon with the previous sprite.
		UISprite target = magnetSprite;

		if (type == 1)
		{
			propItemSprite.spriteName = "yx_xitieshi";
			target = magnetSprite;
			LTUIManager.instance.showAlertTip("获得吸铁石");
		}
		else if (type == 2)
		{
			propItemSprite.spriteName = "yx_hudun";
			target = shieldSprite;
			LTUIManager.instance.showAlertTip("获得护盾");	
		}
		else if (type == 3)
		{
			propItemSprite.spriteName = "yx_shayutou";
			LTUIManager.instance.showAlertTip("获得鲨鱼冲刺");			
			target = rideSharkSprite;
		}
		propItemSprite.MakePixelPerfect();
		propItemSprite.transform.localPosition = Vector3.zero;
		propItemSprite.gameObject.SetActive(true);
		Vector3 targetBxPos = propItemSprite.transform.InverseTransformPoint(target.transform.position);
		while (Vector3.Distance(propItemSprite.transform.position, target.transform.position) > 0.02f)
		{
			propItemSprite.transform.position = Vector3.Lerp(propItemSprite.transform.position, target.transform.position, Time.deltaTime * 3);
			yield return 1;
		}
		propItemSprite.gameObject.SetActive(false);
		
		
		// The same type number, 1 to 3, is passed to ItemManager as the item id.
		ItemManager.instance.AddItem(type, 1);
		// Flush refreshes prop counts after the item is added, and redraws the remaining lives.
		Flush();
		yield return new WaitForSeconds(0.2f);
	}
	
	public void PlayToyCardAni(int type)
	{
		Debug.Log("sp_kapian" + type);
		toyCardSprite.spriteName = "sp_kapian" + type;
		toyCardSprite.MakePixelPerfect();
		StartCoroutine("PlayToyCardAniCor");
	}
	
	IEnumerator PlayToyCardAniCor()
	{
		// The card grows from 0.1 to full scale at (0, 300) over 0.5 s and stays until 1.5 s have
		// passed. It then shrinks while dropping to (0, -250) over 0.5 s and hides about 2 s after
		// starting.
		toyCardSprite.gameObject.SetActive(true);
		toyCardSprite.transform.localScale = Vector3.one * 0.1f;
		toyCardSprite.transform.localPosition = new Vector3(0, 300, 0);
		TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one).method = UITweener.Method.EaseOut;
		yield return new WaitForSeconds(1.5f);
		TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one * 0.1f).method = UITweener.Method.EaseIn;
		TweenPosition.Begin(toyCardSprite.gameObject, 0.5f, new Vector3(0, -250, 0)).method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds(0.5f);
		toyCardSprite.gameObject.SetActive(false);
	}
	
	public void PlayBingGanAni(int type)
	{
		// Restarting by name cancels an earlier food fly-in so the shared sprite is not moved by
		// two coroutines.
		StopCoroutine("MoveToBingGanSprite");
		StartCoroutine("MoveToBingGanSprite", type);
	}
	
	public void PlayBoxAni()
	{
		StopCoroutine("MoveToBoxSprite");
		StartCoroutine("MoveToBoxSprite");
	}
	
	void UseProp(PropType type)
	{
		Debug.Log("UseProp");
		// Each type is checked on its own; double coin runs without the running-state and tutorial
		// checks the other three make.
		if( type == PropType.Magnet )
		{
			UseMagnet();
		}
		if( type == PropType.Shield )
		{
			UseShield();
		}
		if( type == PropType.StartRideShark )
		{
			UseRideShark();
		}
		if( type == PropType.DoubleCoin )
		{
			UseDoubleCoin();
		}
	}
	
	void UpdatePropNum()
	{
		magnetNum.text = LTUIInterface.instance.GetPropNum(PropType.Magnet) + "";
		shieldNum.text = LTUIInterface.instance.GetPropNum(PropType.Shield) + "";		
		ridesharkNum.text = LTUIInterface.instance.GetPropNum(PropType.StartRideShark) + "";
	}

	int target = 50000;
	float upSpeed = 0.25f;
	float _runDistance;
	float p = 0f;
	float upTime = 0.0f;
	int cur = 0;
	public AnimationCurve aniCurve;
	
	void UpdateHearts()
	{
		maxLife = LTUIInterface.instance.GetRoleLevel(roleId);
		// Hearts are found by the names heart1, heart2 and so on, so child names must match their
		// index. Example: maxLife 3 and curLife 2 show three hearts, the first two full and the
		// third empty, and hide the rest.
		for(int i=0; i<Hearts.childCount; i++)
		{
			Hearts.FindChild("heart" + (i+1)).gameObject.SetActiveRecursively(i < maxLife);
		}
		for(int i=0; i<maxLife; i++)
		{
			Hearts.FindChild("heart" + (i+1)).GetComponent<UISprite>().spriteName = i < curLife ? "xr_manxin" : "xr_kongxin";
			Hearts.FindChild("heart" + (i+1)).GetComponent<UISprite>().MakePixelPerfect();
		}
	}
	
	void OnClose() 
	{        
        // Closing the HUD goes through the same path as the pause button.
        OnPause();
    }	
}
