/*
 * Drives a panel that sets a role's current level beside the next one: boat model with riders,
 * stars, hearts, level labels, attribute values and upgrade cost. Awake loads boat prefabs and
 * parses role data once. Start runs Flush, which calls each update step and then notifies the
 * ResurrectPanel. Levels and models come from LTUIInterface, and several steps treat 5 as the top
 * level by a literal rather than through GetRoleMaxLevel. The roleId field must be set before
 * Flush runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeUI : MonoBehaviour
{
	public GameObject[] Boats;
	public Transform CurAttriTr;
	public Transform NextAttriTr;
    public GameObject MaxInfoBtn;
    public GameObject UpgradeBtn;
	public GameObject UpgradeMaxBtn;

	/// <summary>
	/// Boat objects shown under the current and next anchors; UpdateBoats destroys them before
	/// replacing them.
	/// </summary>
	private  GameObject curBoat;
	private  GameObject nextBoat;
    public GameObject stampPic;
	public int roleId;
    public UILabel levelUpTipLabel;
    public GameObject levelUpGroup;
    private List<RoleModel> roleModelList;
    private GameObject player1;
    private GameObject player2;
    private GameObject player3;
    public GameObject currencyObj;
    public GameObject maskGroup;

	void Awake(){
		// Entries that are not GameObjects become null through the as cast.
		Object[] obs = Resources.LoadAll("Boats");
		Boats = new GameObject[obs.Length];
		for(int i=0;i<obs.Length;i++)
		{
			Boats[i] = obs[i] as GameObject;
		}

        ParserUtil parserUtil = new ParserUtil();
        // Role data is parsed once per component; GetRoleMode searches this list.
        roleModelList = parserUtil.parserRoles();
	}

	void OnEnable(){
        // Restores the icon and the currency object, which UpdateNeedLabel hides at level 2 and
        // level 5.
        currencyObj.transform.Find("icon").gameObject.SetActive(true);
        currencyObj.SetActive(true);
        checkMaskGroup();
	}

    private void checkMaskGroup()
    {
        // The mask is shown only for selected role 0 at level 1 while a RowingControl instance
        // exists, the case OnUpgrade upgrades without payment; it reads the selected role, not the
        // roleId field.
        int curRoleId = LTUIInterface.instance.GetSelectedRoleId();
        int roleLevel = LTUIInterface.instance.GetRoleLevel(curRoleId);
        if (curRoleId == 0 && roleLevel == 1 && RowingControl.instance != null)
        {
            maskGroup.SetActive(true);
        }
        else {
            maskGroup.SetActive(false);
        }
    }

    void Start()
    {
        Flush();
    }
	/// <summary>
	/// ResurrectPanel is told 0 here and 1 in OnClose; DontRequireReceiver keeps a missing handler
	/// from logging an error.
	/// </summary>
	void Flush(){
		UpdateAttribute();
        UpdateMaxInfoBtn();
        if (LTUIManager.instance.GetPanel("ResurrectPanel")) {
            LTUIManager.instance.GetPanel("ResurrectPanel").SendMessage("updateBtnEffectAndTip",0,SendMessageOptions.DontRequireReceiver);
        }
	}

    void UpdateMaxInfoBtn()
    {
        // At the maximum level all three buttons are hidden, together with their children.
        bool lvIsMax = LTUIInterface.instance.GetRoleLevel(roleId) == LTUIInterface.instance.GetRoleMaxLevel();
        MaxInfoBtn.SetActiveRecursively(!lvIsMax);
        UpgradeMaxBtn.SetActiveRecursively(!lvIsMax);
        UpgradeBtn.SetActiveRecursively(!lvIsMax);
    }

	void UpdateAttribute(){
		UpdateBoats();
		UpdateStarts();
		UpdateHearts();
		UpdateLevelLabel();
		UpdateUserAttr();
        UpdateNeedLabel();
        UpdateLevelUpTips();
	}

    void UpdateLevelUpTips()
    {
        // Reads the role id from RolesUI rather than from the roleId field.
        int curRoleId = RolesUI.instance.curRoleId;
        bool isRoleUnLock = LTUIInterface.instance.IsRoleUnlock(curRoleId);
        int roleLevel = LTUIInterface.instance.GetRoleLevel(curRoleId);
        if (roleLevel < 5)
        {
            // The label shows the levels left before 5: level 2 gives "3". The group is hidden for
            // a locked role or at level 5.
            this.levelUpTipLabel.text = (5 - roleLevel).ToString();
        }
        this.levelUpGroup.SetActiveRecursively(isRoleUnLock && roleLevel < 5); 
    }

    /// <summary>
    /// XML role ids start at 1 while role ids here start at 0, so role 0 matches the entry with ID
    /// 1; null is returned when nothing matches.
    /// </summary>
    private RoleModel GetRoleMode(int id)
    {
        for (int i = 0; i < roleModelList.Count;i++)
        {
            if (roleModelList[i].ID == id+1) {
                return roleModelList[i];
            }
        }
        return null;
    }

    void UpdateUserAttr()
    {
        // If no role entry matches, roleMode is null and any matching case below throws.
        RoleModel roleMode = GetRoleMode(this.roleId);

        int roleLevel = LTUIInterface.instance.GetRoleLevel(roleId);
        string curAttrString = string.Empty;

        // Level N picks attrN; a level outside 1 to 5 leaves the string empty, which clears both
        // labels.
        switch (roleLevel)
        {
            case 1:
                curAttrString = roleMode.attr1;
                break;
            case 2:
                curAttrString = roleMode.attr2;
                break;
            case 3:
                curAttrString = roleMode.attr3;
                break;
            case 4:
                curAttrString = roleMode.attr4;
                break;
            case 5:
                curAttrString = roleMode.attr5;
                break;
            default:
                break;
        }

        string nextAttrString = string.Empty;
        // At level 5 the next level is 6, which falls to default, so the next labels are cleared.
        switch (roleLevel+1)
        {
            case 1:
                nextAttrString = roleMode.attr1;
                break;
            case 2:
                nextAttrString = roleMode.attr2;
                break;
            case 3:
                nextAttrString = roleMode.attr3;
                break;
            case 4:
                nextAttrString = roleMode.attr4;
                break;
            case 5:
                nextAttrString = roleMode.attr5;
                break;
            default:
                break;
        }

        if (!curAttrString.Equals(string.Empty))
        {
            // Each attribute string needs a comma: "100,20" puts "100" in the first label and "20"
            // in the second; without a comma attr[1] is out of range.
            string[] attr = curAttrString.Split(',');
            CurAttriTr.FindChild("CurAttriJBLabel").GetComponent<UILabel>().text = attr[0];
            CurAttriTr.FindChild("CurAttriDJLabel").GetComponent<UILabel>().text = attr[1];
        }
        else {
            CurAttriTr.FindChild("CurAttriJBLabel").GetComponent<UILabel>().text = string.Empty;
            CurAttriTr.FindChild("CurAttriDJLabel").GetComponent<UILabel>().text = string.Empty;
        }


        if (!nextAttrString.Equals(string.Empty))
        {
            string[] attr = nextAttrString.Split(',');
            NextAttriTr.FindChild("NextAttriJBLabel").GetComponent<UILabel>().text = attr[0];
            NextAttriTr.FindChild("NextAttriDJLabel").GetComponent<UILabel>().text = attr[1];
        }
        else
        {
            NextAttriTr.FindChild("NextAttriJBLabel").GetComponent<UILabel>().text = string.Empty;
            NextAttriTr.FindChild("NextAttriDJLabel").GetComponent<UILabel>().text = string.Empty;
        }
    }

	void UpdateLevelLabel(){
		int curLevel = LTUIInterface.instance.GetRoleLevel(roleId);
		CurAttriTr.FindChild("CurLevel").GetComponent<UILabel>().text = "LV."+curLevel;
        // The next level label is capped at LV.5, so level 5 shows LV.5 on both sides.
        NextAttriTr.FindChild("NextLevel").GetComponent<UILabel>().text = curLevel + 1 > 5 ? "LV."+5 : "LV." + (curLevel+1);
    }

    void UpdateNeedLabel()
    { 
        int curLevel = LTUIInterface.instance.GetRoleLevel(roleId);
        // Cost shown per current level: level 1 shows 0 for role 0 (its unpaid first upgrade) and
        // 1000 for any other role; level 2 shows a text price and hides the icon; levels 3 and 4
        // switch sprites; level 5 hides the whole currency object.
        switch (curLevel)
        {
            case 1:
                this.currencyObj.transform.Find("icon").gameObject.SetActive(true);
                if (this.roleId == 0)
                {
                    this.currencyObj.transform.Find("Label").GetComponent<UILabel>().text = "0";
                }
                else {
                    this.currencyObj.transform.Find("Label").GetComponent<UILabel>().text = "1000";
                }
                this.currencyObj.transform.Find("icon").GetComponent<UISprite>().spriteName = "js_jinbi";
                break;
            case 2:
                this.currencyObj.transform.Find("Label").GetComponent<UILabel>().text = "3元";
                this.currencyObj.transform.Find("icon").gameObject.SetActive(false);
                break;
            case 3:
                this.currencyObj.transform.Find("icon").gameObject.SetActive(true);
                this.currencyObj.transform.Find("Label").GetComponent<UILabel>().text = "60";
                this.currencyObj.transform.Find("icon").GetComponent<UISprite>().spriteName = "xr_zuanshi";
                break;
            case 4:
                this.currencyObj.transform.Find("icon").gameObject.SetActive(true);
                this.currencyObj.transform.Find("Label").GetComponent<UILabel>().text = "120";
                this.currencyObj.transform.Find("icon").GetComponent<UISprite>().spriteName = "xr_zuanshi";
                break;
            case 5:
                this.currencyObj.SetActive(false);
                break;
            default:
                break;
        }
    }
	
	/**
	 * update the start shining
	 */
	void UpdateStarts(){
		int curLevel = LTUIInterface.instance.GetRoleLevel(roleId);
		// SendMessage here requires a receiver on the Starts child; without one Unity logs an
		// error.
		CurAttriTr.FindChild("Starts").SendMessage("UpdateStarts",curLevel);
		int nextLevel = curLevel + 1;
		// At level 5 the next side is not updated, because UpdateBoats has already hidden
		// NextAttriTr.
		if (nextLevel <= 5) {
			NextAttriTr.FindChild("Starts").SendMessage("UpdateStarts",nextLevel);
		}else {
			//reach max level
		}
	}
	
	
	
		
	/**
	 * update the hearts
	 */
	void UpdateHearts(){
		int curLevel = LTUIInterface.instance.GetRoleLevel(roleId);
		// Hearts follow the same rule as stars: the current level always, the next level only up
		// to 5.
		CurAttriTr.FindChild("Hearts").SendMessage("UpdateHearts",curLevel);
		int nextLevel = curLevel + 1;
		if (nextLevel <= 5) {
			NextAttriTr.FindChild("Hearts").SendMessage("UpdateHearts",nextLevel);
		}else {
			//reach max level
		}
	}
	
	void UpdateBoats(){
		//update current boat level
		if (curBoat) {
			// Destroy takes effect at the end of the frame and also removes the riders parented
			// under the old boat.
			Destroy(curBoat);
		}
		int curLevel = LTUIInterface.instance.GetRoleLevel(roleId);
		curBoat = LTUIInterface.instance.GetBoatModelByLevel(curLevel);
		//解决模型重叠
		curBoat.transform.parent = CurAttriTr.FindChild("Boat");
		// Zeroing the local transform seats the boat exactly on its anchor, whatever its own
		// position, rotation or scale.
		curBoat.transform.localPosition = Vector3.zero;
		curBoat.transform.localRotation = Quaternion.identity;
		curBoat.transform.localScale = Vector3.one;
        Renderer[] rds = curBoat.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rds)
        {
            // Each renderer is moved to the UI layer, the same layer AddRoleOnBoatPos gives the
            // riders.
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
		
        AddRoleOnBoat(curBoat.transform, curLevel);
		
        //update next boat level
		if (nextBoat) { 
			Destroy(nextBoat);
		}
        // Example: at level 3 the next boat is level 4; at level 5 the stamp picture is shown and
        // the next side is hidden.
        int nextLevel = curLevel+1;
        if (nextLevel <= 5) {
            this.stampPic.SetActive(false);
            NextAttriTr.gameObject.SetActive(true);
            nextBoat = LTUIInterface.instance.GetBoatModelByLevel(nextLevel);
            //解决模型重叠
            nextBoat.transform.parent = NextAttriTr.FindChild("Boat");
            nextBoat.transform.localPosition = Vector3.zero;
            nextBoat.transform.localRotation = Quaternion.identity;
            nextBoat.transform.localScale = Vector3.one;
            Renderer[] rds2 = nextBoat.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rds2)
            {
                r.gameObject.layer = LayerMask.NameToLayer("UI");
            }
            AddRoleOnBoat(nextBoat.transform, nextLevel);
        }else {
            Debug.Log("Reach Max Level!");
            this.stampPic.SetActive(true);
            NextAttriTr.gameObject.SetActive(false);
        }  
	}

    void AddRoleOnBoat(Transform boat,int level)
    {
        //主角
        this.player1 = LTUIInterface.instance.GetRoleModelById(roleId);
        this.player1.GetComponentInChildren<HumanFaceAnim>().DeActive();
        this.player1.GetComponentInChildren<Animation>().Play("idle01");
        this.player1.GetComponentInChildren<Animation>().wrapMode = WrapMode.Loop;
        AddRoleOnBoatPos(this.player1, boat.FindChild("pos1"));
        //消保才可以
        if (ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0) {
            // The second rider is added when the PetXiaobai item's quantity is above zero,
            // whatever the Master flags below say.
            this.player2 = LTUIInterface.instance.GetPlayer2Model();
            this.player2.animation.Play("Idle_01");
            this.player2.animation.wrapMode = WrapMode.Loop;
            AddRoleOnBoatPos(this.player2, boat.FindChild("pos2"));
        }
        if (Master.showXiaobai) {
     
            // With Master.showXiaobai set, the second rider is also added above level 1. The third
            // rider is added only when showMonkey is set too and the level exceeds 3, so a level 4
            // boat can carry all three.
            if (level > 1) {
                //小白
                this.player2 = LTUIInterface.instance.GetPlayer2Model();
                this.player2.animation.Play("Idle_01");
                this.player2.animation.wrapMode = WrapMode.Loop;
                AddRoleOnBoatPos(this.player2, boat.FindChild("pos2"));
            }
            if (Master.showMonkey && level > 3)
            {
                // 大猩猩
                this.player3 = LTUIInterface.instance.GetPlayer3Model();
                this.player3.animation.Play("Idle_01");
                this.player3.animation.wrapMode = WrapMode.Loop;
                AddRoleOnBoatPos(this.player3, boat.FindChild("pos3"));
            }
        }

    }

    void AddRoleOnBoatPos(GameObject role, Transform pos)
    {
        // Reparenting and zeroing the local transform put the rider exactly on the seat; if pos
        // was not found it is null and the rider is moved to the scene root.
        role.transform.parent = pos;
        role.transform.localPosition = Vector3.zero;
        role.transform.localRotation = Quaternion.identity;
        role.transform.localScale = Vector3.one;
        Renderer[] rds = role.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rds)
        {
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
	
	/**
	 * not call OnClickClose function,because in store game scene we need differ close function
	 */
	void OnClose(){
		Debug.Log("CloseWindow");
		// The panel is hidden before ResurrectPanel is told 1. RolesPanel is refreshed only when
		// it is active, and GetPanel must return it for activeSelf to be read.
		LTUIManager.instance.HidePanel("UpgradePanel", false);
        if (LTUIManager.instance.GetPanel("ResurrectPanel")) {
            LTUIManager.instance.GetPanel("ResurrectPanel").SendMessage("updateBtnEffectAndTip", 1, SendMessageOptions.DontRequireReceiver);
        }
        if (LTUIManager.instance.GetPanel("RolesPanel").activeSelf)
        {
            LTUIManager.instance.GetPanel("RolesPanel").SendMessage("UpdateRoleModel");
            LTUIManager.instance.GetPanel("RolesPanel").SendMessage("Flush");
        }
	}
	
	void OnUpgrade(){
        int roleId = LTUIInterface.instance.GetSelectedRoleId();
		int roleLevel = LTUIInterface.instance.GetRoleLevel(this.roleId);
        //第一次免费提升
        if (this.roleId == 0 && roleLevel == 1)
        {
            // Role 0 at level 1 upgrades without payment; in game, with RowingControl present, the
            // panel then closes.
            LTUIInterface.instance.UpgradeRole(this.roleId);
            if (RowingControl.instance != null)
            {
                this.OnClose();
            }
        }
        else if (roleLevel < LTUIInterface.instance.GetRoleMaxLevel())
        {
            // Otherwise a paid upgrade is requested only below the maximum level; this path does
            // not call Flush, only the mask check.
            LTUIInterface.instance.PayUpgradeRole(this.roleId);
        }
        checkMaskGroup();
	}
	
	void OnMaxUpgrade(){
		// Below the maximum, the full-level payment is requested and the panel is refreshed at
		// once.
		if (LTUIInterface.instance.GetRoleLevel(roleId) < LTUIInterface.instance.GetRoleMaxLevel()) {
			LTUIInterface.instance.PayMaxLevelUpgradeRold(roleId);
			Flush();
		}
	}

    public void ShowUpgradeMaxUIInGame()
    {
        LTUIManager.instance.ShowPanel("OneKeyFullLevelPanel", 1000);
        // roleId is copied before Flush is sent, so the other panel refreshes for this role.
        LTUIManager.instance.GetPanel("OneKeyFullLevelPanel").GetComponent<UpgradeMaxUI>().roleId = this.roleId;
        LTUIManager.instance.GetPanel("OneKeyFullLevelPanel").SendMessage("Flush");
    }
}
