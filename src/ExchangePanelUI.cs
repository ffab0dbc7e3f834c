/*
 * Lets the player trade collected fragment items for rewards. Each enable rebuilds the exchange
 * models from the pipe-separated config strings, and SetData then fills one row per model with the
 * fragment count, progress bar, names and icons. A button click takes the row number from the
 * button's name and checks the fragment count. It then deducts the fragments and either grants one
 * more item or unlocks a role. The static instance points at the last panel to wake.
 */
using UnityEngine;
using System;

public class ExchangePanelUI : MonoBehaviour
{
    public UnityEngine.GameObject[] items;
    public UnityEngine.GameObject goodsReward;
    public static ExchangePanelUI instance;
    public ExchangeModel[] modelArr;
    string[] strs;
    /// <summary>
    /// Each entry reads reward item ID|fragment item ID|fragments needed|repeatable (1) or one-time
    /// (0); for example, 101|54|50|0 costs 50 of item 54, once.
    /// </summary>
    String[] exchangeConfig = new String[]{
        "1|51|10|1",
        "2|52|10|1",
        "3|53|10|1",
        "101|54|50|0",
        "102|55|80|0"
        };

    public UIScrollView scrollView;

    private void parseConfig()
    {
        // This is rebuilt on every enable from ItemManager lookups, and modelArr[i] lines up with
        // items[i].
        modelArr = new ExchangeModel[exchangeConfig.Length];
        for (int i = 0; i < exchangeConfig.Length; i++)
        {
            strs = exchangeConfig[i].Split('|');
            ExchangeModel model = new ExchangeModel();
            model.exchangeItem = GetItemById(strs[0]);
            model.debrisItem = GetItemById(strs[1]);
            model.exchangeNum = int.Parse(strs[2]);
            model.isExchangeAgain = int.Parse(strs[3]) == 1 ? true : false;
            modelArr[i] = model;
        }
    }

    void Awake()
    {
        instance = this;
    }


    void OnEnable()
    {
        this.goodsReward.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        scrollView.ResetPosition();
        parseConfig();
        this.SetData();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetData()
    {
        // items needs at least as many entries as modelArr, since row i shows model i.
        for (int i = 0; i < modelArr.Length; i++)
        {
            ExchangeModel model = modelArr[i];
            int debrisNum = model.debrisItem.quantity;
            UILabel label = items[i].transform.Find("Text/numLabel").GetComponent<UILabel>();
            label.text = debrisNum + "/" + model.exchangeNum;
            UISprite sprite = items[i].transform.Find("ProgressBar/foreground").GetComponent<UISprite>();
            // Floating-point division gives the bar fill; for example, 4 fragments of 10 gives
            // 0.4.
            sprite.fillAmount = debrisNum * 1.0f / model.exchangeNum;
            items[i].transform.Find("Label").GetComponent<UILabel>().text = model.exchangeItem.itemName;
            items[i].transform.Find("icon").GetComponent<UISprite>().spriteName = model.exchangeItem.iconName;
            items[i].transform.Find("Sprite").GetComponent<UISprite>().spriteName = model.debrisItem.iconName;
            items[i].transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();

        }
        // Rows 4 and 5 hold the one-time role rewards. Once role 1 or 2 is unlocked, its button is
        // disabled and shows the dh_yyy sprite.
        if (LTUIInterface.instance.IsRoleUnlock(1))
        {
            items[3].transform.Find("Button4").GetComponent<UIButton>().isEnabled = false;
            items[3].transform.Find("Button4/Sprite").GetComponent<UISprite>().spriteName = "dh_yyy";
        }
        if (LTUIInterface.instance.IsRoleUnlock(2))
        {
            items[4].transform.Find("Button5").GetComponent<UIButton>().isEnabled = false;
            items[4].transform.Find("Button5/Sprite").GetComponent<UISprite>().spriteName = "dh_yyy";
        }
    }

    void OnClickButton(GameObject button)
    {
        Debug.Log(button.name);
        // Button names are six characters followed by a 1-based row number; for example, Button4
        // gives 4 and so model index 3.
        int itemIndex = int.Parse(button.name.Substring(6));
        ExchangeModel model = modelArr[itemIndex - 1];
        if (model.debrisItem.quantity < model.exchangeNum)
        {
            LTUIManager.instance.showAlertTip(model.debrisItem.itemName + "不足!");
        }
        else
        {
            if (model.isExchangeAgain)
            {
                ItemManager.instance.AddItem(model.debrisItem.itemId, -model.exchangeNum);
                ItemManager.instance.AddItem(model.exchangeItem.itemId, 1);
                SetData();
                LTUIManager.instance.showAlertTip("兑换" + model.exchangeItem.itemName + "成功!");
            }
            else
            {
                ItemManager.instance.AddItem(model.debrisItem.itemId, -model.exchangeNum);
                // One-time rewards pick the role by cost: 50 fragments unlocks role 1 and 80
                // unlocks role 2, matching the 101 and 102 config entries.
                if (model.exchangeNum == 50)
                {
                    LTUIInterface.instance.UnlockRole(1);
                }
                if (model.exchangeNum == 80)
                {
                    LTUIInterface.instance.UnlockRole(2);
                }
                // UnlockRole sends SetData to this panel, so the button is disabled at once.
                LTUIManager.instance.showAlertTip("兑换" + model.exchangeItem.itemName + "成功!");
            }
        }


    }

    void OnClose()
    {
        LTUIManager.instance.HidePanel("ExchangePanel");

    }

    public void OnGoodsReward(){

        LTUIManager.instance.ShowPanel("ToyExchangePanel");
    }

    private int GetItemNum(string itemId)
    {
        return 10;
    }

    private Item GetItemById(string itemId)
    {
        return ItemManager.instance.GetItemById(itemId);
    }

}
