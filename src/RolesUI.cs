/*
 * Role selection panel. Awake parses the role definitions once. The panel then shows, for the
 * current role, its level hearts, buy or upgrade button, name, level attributes, unlock price and
 * indicator dots. The current role changes through the A and D keys, a horizontal one-finger
 * swipe, or the next and previous buttons, and wraps at both ends. Each change calls
 * UpdateRoleModel, which rebuilds the boat and role models through StartSceneCtrl and refreshes
 * every part of the panel; Flush refreshes only the buttons, hearts, currency, level and price.
 * Closing selects the shown role and zooms the camera out. Starting a game needs the role to be
 * unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class RolesUI : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static RolesUI instance;

    public GameObject HeartObject;		// (no use)
    public GameObject nodes;			// 选择标记

    public Transform Hearts;			// 升级需求小船
    public int curRoleId;				// 当前人物id
    private int preRoleId;				// 上一个人物id
    /// <summary>
    /// Set by Flush. NextBtnClick and PreBtnClick wrap using it, so Flush must run before either.
    /// </summary>
    private int RolesNum;				// 人物数量
    public Transform models;			// (no use)
    private bool isLock;				// (no use)

    public GameObject buyButton;		// 购买按钮
    public GameObject upgradeButton;	// 升级按钮
    public GameObject upgradeNum;		// 升级所需小船数量提示%d 

    public GameObject[] roles;			// 预设角色
    public StartSceneCtrl sceneCtrl;	// 开始系统控制中心

    public UILabel curLevelLabel;		// 当前等级
    public UILabel nameLabel;			// 名字
    public UILabel skillLabel;		// 技能名称
    public GameObject descObject;		// 描述信息, (no use)
    public UILabel propLabel;			// 属性：%d
    public UILabel jinbiLabel;			// 套卡金币：%d
    public UILabel totalCoinLabel;		// 当前总金币数量
    public UILabel totalDiamondLabel;	// 当前总钻石数量
    private List<RoleModel> roleModelList;

    public GameObject payInfoObj;		// 套卡金币和购买按钮小船

    // 鼠标进入才能左右滑动
    private Vector2 mouse = Vector2.zero;
    /// <summary>
    /// Reference direction: its dot product with the normalized swipe is the cosine of the swipe's
    /// angle to vertical.
    /// </summary>
    private Vector2 mouseUp = Vector2.up;
    /// <summary>
    /// Swipes whose cosine to vertical lies strictly between -0.6 and 0.6 count as horizontal, that
    /// is, within about 37 degrees of the x axis.
    /// </summary>
    private float angleValue = 0.6f;
    /// <summary>
    /// Minimum horizontal travel, in screen pixels, for a swipe to count.
    /// </summary>
    private float length = 20.0f;
    /// <summary>
    /// Cleared after a swipe fires so that one touch changes the role only once; reset when every
    /// finger lifts.
    /// </summary>
    private bool active = true;

    // 第一次打开时：动态加载角色列表
    void Awake() {
        instance = this;
        ParserUtil parserUtil = new ParserUtil();
        // The list is filled only here; GetRoleMode searches it later.
        roleModelList = parserUtil.parserRoles();
    }

    /** 
     * @brief: 刷新：
     * 1. 更新按钮状态（购买、解锁）
     * 2. 更新升级需求小船数量
     * 3. 更新角色编号
     * 4. 更新玩家的总钻石和总金币数量显示
     * 5. 更新角色名字等等
     * 6. 更新套卡系统显示
     */
    void Start() {
        // Flush and the labels run first. Role 0 is then unlocked if needed, and the buttons and
        // prices are refreshed again so they reflect that unlock.
        Flush();
        UpdataLabels();
        if (!LTUIInterface.instance.IsRoleUnlock(0)) {
            LTUIInterface.instance.UnlockRole(0);
        }
        ShowBuyOrUpgradeButton();
        UpdatePayInfo();
    }

    /** 
     * @brief: 每次激活时
     * 1. 激活开始场景系统
     * 2. 恢复角色ID为上次选择角色ID
     * 3. 刷新
     * 4. 更新编号
     */
    void OnEnable() {
        // The scene controller is found by object name each time the panel is enabled;
        // UpdateRoleModel depends on it.
        sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
        // Restores the stored selected role before anything is refreshed.
        curRoleId = LTUIInterface.instance.GetSelectedRoleId();
        Flush();
        UpdateRoleModel();
        UpdateNodes();
    }

    void Update() {
        // Input is handled only while this panel is on top, so keys and swipes do nothing behind
        // panels such as UpgradePanel.
        if (LTUIManager.instance.GetTopPanel() != this.gameObject)
            return;

        // pc 端左右2键
        if (Input.GetKeyDown(KeyCode.A)) {
            PreBtnClick();
        }
        else if (Input.GetKeyDown(KeyCode.D)) {
            NextBtnClick();
        }
        // 移动指标：8相
        int count = Input.touchCount;
        // With no touches the swipe state resets, ready for the next touch.
        if (count == 0) {
            mouse = Vector2.zero;
            active = true;
            return;
        }
        // Only a single touch is tracked. With two or more fingers nothing happens and the stored
        // start point is kept.
        if (count == 1 && active) {
            Touch touch = Input.GetTouch(0);

            if (mouse != Vector2.zero) {
                Vector2 pos = touch.position;
                // For example, start (100,200) and now (70,205): the dot product with up is about
                // 0.164, which is inside ±0.6, and 100-70=30 is at least 20, so the swipe counts
                // as left and shows the next role.
                float f = Vector2.Dot(mouseUp, (pos - mouse).normalized);
                if (f > -angleValue && f < angleValue) {
                    if (mouse.x - pos.x >= length) {
                        Debug.Log("left!!!!!" + (mouse.x - pos.x));
                        NextBtnClick();
                        active = false;
                        return;
                    }
                    else if (pos.x - mouse.x >= length) {
                        Debug.Log("right!!!!!" + (pos.x - mouse.x));
                        PreBtnClick();
                        active = false;
                        return;
                    }
                }
            } else {
                // On the first frame of a touch the start point is only recorded; comparisons
                // begin on later frames.
                mouse = touch.position;
            }
        }
    }

    /**
	 * @brief: 显示购买or升级按钮
	 */
    void ShowBuyOrUpgradeButton() {
        bool isUnlock = LTUIInterface.instance.IsRoleUnlock(curRoleId);
        // Locked roles show the buy button and unlocked roles show the upgrade button.
        buyButton.SetActiveRecursively(!isUnlock);
        upgradeButton.SetActiveRecursively(isUnlock);
        int level = LTUIInterface.instance.GetRoleLevel(curRoleId);
        if (level < 5) {
            // The badge shows 5 minus the level, e.g. level 2 shows 3. It is hidden for locked
            // roles and at level 5 or above.
            upgradeNum.transform.FindChild("num").GetComponent<UILabel>().text = (5 - level).ToString();
        }
        upgradeNum.SetActiveRecursively(isUnlock && level < 5);
    }

    /** 
	 * @brief: 刷新：
	 * 1. 更新按钮状态（购买、解锁）
	 * 2. 更新升级需求小船数量
	 * 3. 更新角色编号
	 * 4. 更新玩家的总钻石和总金币数量
	 * 5. 更新套卡金币和购买按钮小船
	 */
    void Flush() {
        // Reloads the role count that the next and previous handlers wrap with.
        RolesNum = LTUIInterface.instance.GetRolesNum();
        ShowBuyOrUpgradeButton();
        UpdateHearts();
        UpdateUserCurrency();
        curLevelLabel.text = "LV." + LTUIInterface.instance.GetRoleLevel(curRoleId);
        UpdatePayInfo();
    }

    /** 
	 * @brief: 更新角色编号
	 */
    void UpdateUserCurrentLevel() {
        curLevelLabel.text = "LV." + LTUIInterface.instance.GetRoleLevel(curRoleId);
    }

    /** 
	 * @brief: 点击下一个，鼠标向左滑动，保证预加载的id=curid+1
	 */
    public void NextBtnClick() {
        // At the last index the role wraps to 0; with 5 roles, 4 becomes 0. preRoleId is set only
        // on the non-wrapping path.
        if (curRoleId < RolesNum - 1) {
            preRoleId = curRoleId;		// 点击后才使用这个id
            curRoleId++;
            MusicManager.instance.PlayerRoleSound(curRoleId);
            UpdateRoleModel();
        } else {
            curRoleId = 0;
            MusicManager.instance.PlayerRoleSound(curRoleId);
            UpdateRoleModel();
        }
    }

    /** 
	 * @brief: 点击上一个，鼠标向右滑动，保证预加载的id=curid-1
	 */
    public void PreBtnClick() {
        // From role 0 this wraps to RolesNum - 1.
        if (curRoleId > 0) {
            preRoleId = curRoleId;
            curRoleId--;
            MusicManager.instance.PlayerRoleSound(curRoleId);
            UpdateRoleModel();
        } else {
            curRoleId = RolesNum - 1;
            MusicManager.instance.PlayerRoleSound(curRoleId);
            UpdateRoleModel();
        }
    }

    /** 
	 * @brief: 更新玩家的总钻石和总金币数量
	 */
    void UpdateUserCurrency() {
        // Appending string.Empty turns the number into text.
        totalCoinLabel.text = LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Coin) + string.Empty;
        totalDiamondLabel.text = LTUIInterface.instance.GetPlayerCurrency(CurrencyType.Diamond) + string.Empty;
    }

    /// <summary>
    /// Role definition IDs start at 1, so role index 0 matches ID 1. Returns null when no ID
    /// matches.
    /// </summary>
    private RoleModel GetRoleMode(int id) {
        for (int i = 0; i < roleModelList.Count; i++) {
            if (roleModelList[i].ID == (id + 1)) {
                return roleModelList[i];
            }
        }
        return null;
    }

    /** 
	 * @brief: 更新套卡系统
	 */
    void UpdatePayInfo() {
        // The price panel and its parts are switched on first, because the cases below hide some
        // of them and the same objects are reused for every role.
        payInfoObj.SetActive(true);
        payInfoObj.transform.Find("Info2").gameObject.SetActive(true);

        payInfoObj.transform.Find("Info1/icon").GetComponent<UISprite>().gameObject.SetActive(true);

        bool unlockstatus = LTUIInterface.instance.IsRoleUnlock(curRoleId);
        // Unlocked roles hide the price panel, but the switch below still writes into the hidden
        // objects.
        if (unlockstatus) {
            payInfoObj.SetActive(false);
        }

        // Role 0 never shows a price. Role 1 shows 30 with the xr_zuanshi icon and the owned
        // ItemID.Suipian4 quantity out of 50. Role 2 shows 60 and ItemID.Suipian5 out of 80. Role
        // 3 shows 50000 with the js_jinbi icon and hides Info2. Role 4 shows a text price with no
        // icon.
        switch (curRoleId) {
            case 0:
            payInfoObj.SetActive(false);
            break;

            case 1:
            payInfoObj.transform.Find("Info1/icon").GetComponent<UISprite>().spriteName = "xr_zuanshi";
			payInfoObj.transform.Find("Info1/price").GetComponent<UILabel>().text = "30";
            payInfoObj.transform.Find("Info2/icon").GetComponent<UISprite>().spriteName = "sp_4";
			payInfoObj.transform.Find("Info2/price").GetComponent<UILabel>().text = ItemManager.instance.GetItemById(ItemID.Suipian4).quantity + "/" + 50 ;
            break;

            case 2:
            payInfoObj.transform.Find("Info1/icon").GetComponent<UISprite>().spriteName = "xr_zuanshi";
			payInfoObj.transform.Find("Info1/price").GetComponent<UILabel>().text = "60";
            payInfoObj.transform.Find("Info2/icon").GetComponent<UISprite>().spriteName = "sp_5";
			payInfoObj.transform.Find("Info2/price").GetComponent<UILabel>().text = ItemManager.instance.GetItemById(ItemID.Suipian5).quantity + "/" + 80 ;
            break;

            case 3:
            payInfoObj.transform.Find("Info1/icon").GetComponent<UISprite>().spriteName = "js_jinbi";
			payInfoObj.transform.Find("Info1/price").GetComponent<UILabel>().text = "50000";
            payInfoObj.transform.Find("Info2").gameObject.SetActive(false);
            break;

            case 4:
			payInfoObj.transform.Find("Info1/icon").GetComponent<UISprite>().gameObject.SetActive(false);
			payInfoObj.transform.Find("Info1/price").GetComponent<UILabel>().text = "6 元";
            payInfoObj.transform.Find("Info2").gameObject.SetActive(false);
            break;
        }
    }

    /** 
	 * @brief: 更新屏幕显示
	 * 1. 名称
	 * 2. 技能(屏蔽)
	 * 3. 描述(屏蔽)
	 */
    void UpdataLabels() {
        // Visibility is reset before the code below decides which labels to show.
        descObject.SetActive(false);
        jinbiLabel.gameObject.SetActive(true);
        propLabel.gameObject.SetActive(true);
        RoleModel roleModel = GetRoleMode(curRoleId);
        nameLabel.text = roleModel.name;
        skillLabel.text = roleModel.skill;
        curLevelLabel.text = "LV." + LTUIInterface.instance.GetRoleLevel(curRoleId);

        // The description is shown only for a locked role or a role at level 1.
        if (LTUIInterface.instance.IsRoleUnlock(curRoleId) &&
            LTUIInterface.instance.GetRoleLevel(curRoleId) > 1) {
            descObject.SetActive(false);
        } else {
            descObject.SetActive(true);
            descObject.GetComponent<UILabel>().text = roleModel.description;
        }

        // Levels 1 to 5 pick attr1 to attr5; any other level leaves attr empty.
        string attr = string.Empty;
        int level = LTUIInterface.instance.GetRoleLevel(curRoleId);
        switch (level) {
            case 1:
            attr = roleModel.attr1;
            break;
            case 2:
            attr = roleModel.attr2;
            break;
            case 3:
            attr = roleModel.attr3;
            break;
            case 4:
            attr = roleModel.attr4;
            break;
            case 5:
            attr = roleModel.attr5;
            break;
            default:
            break;
        }
        if (!attr.Equals(string.Empty)) {
            // attr must contain a comma; without one, arr has a single element and arr[1] throws.
            // When the second part is empty (e.g. "abc,"), only the first part is shown, in the
            // description label. Otherwise the two parts go to jinbiLabel and propLabel.
            string[] arr = attr.Split(',');
            if (arr[1].Length == 0) {
                descObject.SetActive(true);
                jinbiLabel.gameObject.SetActive(false);
                propLabel.gameObject.SetActive(false);
                descObject.GetComponent<UILabel>().text = arr[0];
            } else {
                descObject.SetActive(false);
                jinbiLabel.gameObject.SetActive(true);
                propLabel.gameObject.SetActive(true);
                jinbiLabel.text = arr[0];
                propLabel.text = arr[1];
            }
        } else {
            descObject.SetActive(true);
            jinbiLabel.gameObject.SetActive(false);
            propLabel.gameObject.SetActive(false);
            jinbiLabel.text = string.Empty;
            propLabel.text = string.Empty;
        }

    }

    /** 
	 * @brief: 更新角色显示：人物，编号等
	 */
    void UpdateRoleModel() {
        // The 3D boat and role models are rebuilt first, then every UI part is refreshed for
        // curRoleId.
        sceneCtrl.UpdateBoatAndRoles(curRoleId);
        ShowBuyOrUpgradeButton();
        UpdateHearts();
        UpdataLabels();
        UpdateNodes();
        UpdatePayInfo();
        UpdateUserCurrentLevel();
    }

    /** 
	 * @brief: 更新小船数量 [共5个]
	 */
    void UpdateHearts() {
        // Hearts below the level index are filled; level 3 fills the first three children and
        // empties the rest.
        int level = LTUIInterface.instance.GetRoleLevel(curRoleId);
        for (int i = 0; i < Hearts.childCount; i++) {
            Hearts.GetChild(i).GetComponent<UISprite>().spriteName =
            i < level ? "xr_manxin" : "xr_kongxin";
            Hearts.GetChild(i).GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /** 
		 * @brief: 更新编号：[共4个]
		 */
    void UpdateNodes() {
        for (int i = 0; i < nodes.transform.childCount; i++) {
            // Children are looked up by the names "1", "2", and so on, so child i+1 stands for
            // role i. The current role gets one sprite, other unlocked roles another, and locked
            // roles a third.
            GameObject node = nodes.transform.FindChild((i + 1).ToString()).gameObject;
            if (i == curRoleId) {
                node.GetComponent<UISprite>().spriteName = "xr_lvdian";
            } else if (LTUIInterface.instance.IsRoleUnlock(i)) {
                node.GetComponent<UISprite>().spriteName = "xr_huangdian";
            } else {
                node.GetComponent<UISprite>().spriteName = "xr_huidian";
            }
        }
    }

    void OnBuy() {
        // After paying, only the buttons are refreshed; labels, prices and dots stay as they were
        // until the next role change or Flush.
        LTUIInterface.instance.PayUnlockRole(curRoleId);
        ShowBuyOrUpgradeButton();
    }

    void OnUpgrade() {
        MusicManager.instance.PlayerSound(MusicType.Upgrade);
        LTUIManager.instance.ShowPanel("UpgradePanel", 500);
        // The role id is set before Flush is sent, so the upgrade panel shows this role.
        LTUIManager.instance.GetPanel("UpgradePanel").GetComponent<UpgradeUI>().roleId = curRoleId;
        LTUIManager.instance.GetPanel("UpgradePanel").SendMessage("Flush");
    }

    void OnClose() {
        GoMenu();
    }

	/** 
	 * @brief: 不升级或者不购买人物:
	 * 重置音效, 打开主界面
	 */    
    void GoMenu() {
        // Stores the shown role as selected without checking whether it is unlocked, unlike
        // StartGame.
        LTUIInterface.instance.SelectRole(curRoleId);
        MusicManager.instance.StopBGM();
        MusicManager.instance.PlayMenuBGM();
        LTUIManager.instance.HidePanel("RolesPanel", false);
        // ZoomOut is private in StartSceneCtrl, so it is reached through SendMessage. It plays the
        // camera clip and then shows MainPanel.
        sceneCtrl.SendMessage("ZoomOut");
    }

	/** 
	 * @brief: 点击出发，选择当前角色开始游戏
	 */
    void StartGame() {
        // Only an unlocked role starts the game; otherwise an alert panel opens and this panel
        // stays.
        if (LTUIInterface.instance.IsRoleUnlock(curRoleId)) {
            MusicManager.instance.StopBGM();
            LTUIManager.instance.HidePanel("RolesPanel", false);
            LTUIInterface.instance.SelectRole(curRoleId);
            LTUIInterface.instance.GotoGameScene();
        } else {
            LTUIManager.instance.ShowPanel("LockRoleAlertView",0);
        }
    }

    public void BuyGoodsInStore() {
        LTUIManager.instance.ShowPanel("StorePanel", 0);
    }
}
