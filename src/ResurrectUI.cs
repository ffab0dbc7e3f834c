/*
 * Drives the revive screen shown after a run fails. Each time it is enabled it plays the pull
 * animation, resets both buttons to normal size, shows the run score and refreshes the random
 * mission info. updateBtnEffectAndTip picks whether the upgrade or the revive button pulses, using
 * a play counter kept in PlayerPrefs and the role level, and starts ShowGuideButton on that
 * button. Update keeps the upgrade badge and mask in step with the selected role while lockPanel
 * is false, and the three button handlers ignore clicks while it is true. ShowAniScore counts the
 * score up along a curve and then unlocks the panel.
 */
using UnityEngine;
using System.Collections;

public class ResurrectUI : MonoBehaviour {

    public UILabel detailLabel;				// 关卡任务描述控件
    public UILabel tipLabel;				// 请复活或者升级提示控件
    public GameObject upgradeNumObj;		// 升级按钮上需要的小船数量对象
    public GameObject upgradeMask;			// 升级按钮遮罩

    /** 闪烁效果，提示高亮升级按钮或者复活按钮 */
    public GameObject upgradeGroup;		// 升级按钮
    public GameObject resurrentGroup;	// 复活按钮
    public GameObject closeGroup;			// 退出按钮
    /// <summary>
    /// While true, Update skips refreshing the upgrade badge and OnClose, OnUpgrade and
    /// OnResurrection return at once; ShowAniScore sets it back to false.
    /// </summary>
    private bool lockPanel = false;			// 是否能够点击按钮
    /// <summary>
    /// Number of grow-and-shrink cycles ShowGuideButton runs; at 0.7 s per cycle, 100 cycles pulse
    /// for about 70 seconds.
    /// </summary>
    private int flashNum = 100;				// 闪烁次数

    public GameObject xiaobai;				// 小白行动动画
    public TweenPosition xiaoxinAni;		// 小新行动动画

    public UISprite missionType;			// 任务类型[距离：Ls|任务目标:Ms]
    public UISprite targetName;				// 获得目标名称
    public UILabel leftDistance;			// 剩余距离
    public UILabel scoreLabel;				// 角色获得的分数

    public GameObject randomMissionInfo;	// 随机任务信息obj(包括随机任务类型、目标和剩余距离)

    public AudioClip scoreAudio;		//  计分的音效
    public AnimationCurve aniCurve;		// 数值处理中取值的曲线

    private void Start() {
    }

    /*
     * @brief: 用于控制能量补给动画
     * @param: type: 0,正常游戏中失败
     * 				 1,小船被摧毁失败
     */
    public void updateBtnEffectAndTip(int type = 0) {
        // Type 0 reads the persisted play count: counts 1 to 3 pulse revive. Above 3, a role below
        // level 5 has an even chance of pulsing upgrade or revive, and a role at level 5 or above
        // pulses revive. A count of 0 pulses nothing. Type 0 then increments the count. Type 1
        // pulses revive and leaves the count unchanged.
        int level = LTUIInterface.instance.GetRoleLevel(RoleManager.instance.curRoleId);
        // Stopping every coroutine on this component first means only one button pulses at a time;
        // it also ends ShowAniScore if that is still counting.
        StopAllCoroutines();
        bool isShowAdviceToResurent = false;
        if (type == 0) {
            if (getPlayCount > 0 && getPlayCount <= 3) {
                isShowAdviceToResurent = false;
                // The button that will not pulse is set back to scale 1 before the other one
                // starts.
                upgradeGroup.transform.localScale = Vector3.one;
                StartCoroutine("ShowGuideButton", resurrentGroup);
            } else if (getPlayCount > 3) {
                if (level < 5) {
                    // With int arguments Random.Range excludes the upper bound, so rand is 0 or 1.
                    int rand = Random.Range(0, 2);
                    if (rand == 0) {
                        isShowAdviceToResurent = true;
                        resurrentGroup.transform.localScale = Vector3.one;
                        StartCoroutine("ShowGuideButton", upgradeGroup);
                    } else {
                        isShowAdviceToResurent = false;
                        upgradeGroup.transform.localScale = Vector3.one;
                        StartCoroutine("ShowGuideButton", resurrentGroup);
                    }
                } else {
                    isShowAdviceToResurent = false;
                    upgradeGroup.transform.localScale = Vector3.one;
                    StartCoroutine("ShowGuideButton", resurrentGroup);
                }
            }
            // Every type-0 call increments the count, including those from OnEnable, ShowAniScore
            // and OnUpgrade. After a fresh install the first call sees 0 and pulses nothing.
            getPlayCount++;
        } else if (type == 1) {
            upgradeGroup.transform.localScale = Vector3.one;
            isShowAdviceToResurent = false;
            StartCoroutine("ShowGuideButton", resurrentGroup);
        }
    }

    /*
     * @brief: 高亮提示某一个功能	协程
     * @param: btn: 灰色的游戏对象
     */
    IEnumerator ShowGuideButton(GameObject btn) {
        int i = 0;
        while (i < flashNum) {
            // Each cycle tweens the button to 1.1 times size over 0.35 s and back to 1 over the
            // next 0.35 s. The waits match the tween durations, so the two tweens do not overlap.
            TweenScale.Begin(btn, 0.35f, Vector3.one * 1.1f);
            yield return new WaitForSeconds(0.35f);
            TweenScale.Begin(btn, 0.35f, Vector3.one * 1);
            yield return new WaitForSeconds(0.35f);
            i++;
        }
        yield return 1;
    }

    /** 
     * @brief: 每次加载函数，播放小新动作，刷新按钮状态
     */
    void OnEnable() {
        // 使小新将小船拉动
        xiaoxinAni.ResetToBeginning();
        // Playing from the beginning restarts the pull animation each time the panel is shown,
        // instead of leaving it at its end.
        xiaoxinAni.Play(true);
        resurrentGroup.transform.localScale = Vector3.one;
        upgradeGroup.transform.localScale = Vector3.one;
        // The close button's visibility comes from the SDK flag; ShowAniScore later turns it on
        // regardless.
        closeGroup.SetActive(AldeniaManager.instance.aldeniaSDK.showResurrectCloseBtn);
        updateBtnEffectAndTip(0);
        int id = LTUIInterface.instance.GetSelectedRoleId();
        // Shows the final score directly, with no count-up.
        scoreLabel.text = LTUIInterface.instance.GetPlayerRunScore().ToString();
        UpdateMissionInfo();		// 更新随机任务信息
    }


    /** 
	* @brief: 更新随机任务信息
	*/
    public void UpdateMissionInfo() {
        // The Xiaobai animation is hidden first and turned on again only for the Xiaobai mission
        // type.
        xiaobai.SetActive(false);
        // Asks the mission manager for the mission before curMissionType is read.
        RandomMissionManager.instance.GetRandomMission();
        RandomMissionType type = RandomMissionManager.instance.curMissionType;

        if (type == RandomMissionType.PlayerRank) {
            randomMissionInfo.SetActive(false);
            missionType.spriteName = "5";
            // For the rank mission the info row is hidden and the rank manager fills the detail
            // text through the SetDetail callback. Every other type passes null and clears the
            // text.
            RankManager.instance.HandlePlayerScoreOnDie(SetDetail);
        }
        else {
            RankManager.instance.HandlePlayerScoreOnDie(null);
            randomMissionInfo.SetActive(true);
            detailLabel.text = string.Empty;

            if (type == RandomMissionType.Xiaobai) {
                missionType.spriteName = "0";
                xiaobai.SetActive(true);
                targetName.spriteName = "sw_xb";
            } else if (type == RandomMissionType.TresureBox) {
                missionType.spriteName = "3";
                targetName.spriteName = "sw_bx";
            } else if (type == RandomMissionType.CoinBag) {
                missionType.spriteName = "1";
                targetName.spriteName = "sw_qd";
            } else if (type == RandomMissionType.PropItem) {
                missionType.spriteName = "4";
                targetName.spriteName = "sw_dj";
            }

            // Remaining distance is the target distance minus the run distance truncated to int,
            // e.g. 1500 - (int)1234.8 = 266. It comes out negative once the run distance passes
            // the target.
            leftDistance.text = (RandomMissionManager.instance.targetDistance - (int)RowingControl.instance.playerFlags.runDistance).ToString();
            // MakePixelPerfect resizes each sprite to the native size of its newly set sprite.
            missionType.MakePixelPerfect();
            targetName.MakePixelPerfect();
        }
    }

    /** 
	* @brief: 系统计算金币所用时间	协程
	*/
    IEnumerator ShowAniScore() {
        int target = LTUIInterface.instance.GetPlayerRunScore();
        NGUITools.PlaySound(scoreAudio);
        float time = scoreAudio.length;
        int total = 0;
        float upTime = 0;
        float p = 0;

        // Each step advances upTime by 6% of the clip length and waits that long, so 17 steps
        // cover the clip. The shown value is the target scaled by the curve at the elapsed
        // fraction, clamped to 0..1; for example, target 500 at a curve value of 0.42 shows 210.
        while (upTime < time) {
			p = Mathf.Clamp01(aniCurve.Evaluate(upTime/time));
            scoreLabel.text = Mathf.FloorToInt(target * p).ToString();
            upTime += time * 0.06f;
            yield return new WaitForSeconds(time * 0.06f);
        }
        // The loop stops before the fraction reaches 1, so the exact target is written afterwards.
        scoreLabel.text = target.ToString();
        // Only after the count-up does the panel unlock, show all three buttons and choose a
        // button to pulse again.
        lockPanel = false;
        upgradeGroup.SetActive(true);
        resurrentGroup.SetActive(true);
        closeGroup.SetActive(true);
        updateBtnEffectAndTip(0);
    }

    void Update() {
        if (!lockPanel) {
            // Runs every frame while the panel is unlocked.
            ShowBuyOrUpgradeButton();
        }
    }
    void SetDetail(string info) {
        Debug.Log("ResurrectUI:  setDeatil : " + info);
        detailLabel.text = info;
    }
    /*
     * @brief: 随机提示
     */
    void ShowBuyOrUpgradeButton() {
        // The badge shows the levels left to 5, e.g. level 3 shows 2. It is visible only for an
        // unlocked role below level 5.
        int id = LTUIInterface.instance.GetSelectedRoleId();
        bool isUnlock = LTUIInterface.instance.IsRoleUnlock(id);
        int level = LTUIInterface.instance.GetRoleLevel(id);
        if (level < 5) {
            upgradeNumObj.transform.FindChild("num").GetComponent<UILabel>().text = (5 - level).ToString();
        }
        upgradeNumObj.SetActiveRecursively(isUnlock && level < 5);
        // Role 0 at level 1 gets the upgrade mask, and while the mask is active OnClose does
        // nothing.
        if (id == 0 && level == 1) {
            upgradeMask.SetActive(true);
            return;
        } else {
            upgradeMask.SetActive(false);
        }
    }
    /*
     *  PlayerPrefers: 记录游戏次数 
     */
    private int getPlayCount {
        // Reads the stored count on every access and defaults to 0 when the key is absent.
        get {
            return PlayerPrefs.GetInt("PlayGameCount_reg", 0);
        }
        set {
            PlayerPrefs.SetInt("PlayGameCount_reg", value);
        }
    }

    /**========================= 角色继续闯关 =========================*/
    void OnClose() {
        // Closing is refused while the mask is shown or the panel is locked. Otherwise it hides
        // both run panels and shows the game-over panel.
        if (upgradeMask.activeSelf || lockPanel) {
            return;
        }
        LTUIManager.instance.HidePanel("ResurrectPanel", false);
        LTUIManager.instance.HidePanel("GameRunPanel", false);
        LTUIManager.instance.ShowPanel("GameOverPanel", 0);
    }
    void OnUpgrade() {
        if (lockPanel) {
            return;
        }
        LTUIManager.instance.ShowPanel("UpgradePanel", 500);
        // The role id is set before Flush is sent, so the upgrade panel refreshes for the selected
        // role.
        LTUIManager.instance.GetPanel("UpgradePanel").GetComponent<UpgradeUI>().roleId = LTUIInterface.instance.GetSelectedRoleId();
        LTUIManager.instance.GetPanel("UpgradePanel").SendMessage("Flush");
        // Runs the pulse choice again, which also increments the play count.
        updateBtnEffectAndTip(0);
    }
    void OnResurrection() {
        if (lockPanel) {
            return;
        }
        // Because && short-circuits, ShowBuyTipUI is called only when the player has fewer than 10
        // diamonds. The revive is cancelled only if that call returns true; if it returns false,
        // PayPlayerResurrection still runs.
        if (LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond) < 10 && AldeniaManager.instance.aldeniaSDK.ShowBuyTipUI()) {
            return;
        }
        LTUIInterface.instance.PayPlayerResurrection(false);
    }
}
