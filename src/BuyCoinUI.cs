/*
 * Offers a coin pack when coins run short. The static type, set before the panel opens, picks the
 * 10000 or 60000 pack for both the prompt text and the charge that OkButtonClick starts. A
 * separate button buys the double-coin item instead.
 */
using UnityEngine;

public class BuyCoinUI : MonoBehaviour {
    public UnityEngine.GameObject doubleCoinBtn;
    public UnityEngine.GameObject okBtn;
    public UILabel info;
    public static int type = 0;  // 0代表购买10000，1代表购买60000

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable() {
        LTUIInterface.instance.buyCurrencyTarget = LTUIInterface.BuyCurrencyTarget.None;
        // If the double-coin item is already owned, its button is hidden and OK moves to the
        // centre; otherwise both buttons show side by side.
        if (ItemManager.instance.GetItemById(ItemID.DoubleCoin).quantity > 0)
        {
            doubleCoinBtn.SetActive(false);
            okBtn.transform.localPosition = new Vector3(0, -271.1425f, 0);
        }
        else {
            doubleCoinBtn.SetActive(true);
            okBtn.transform.localPosition = new Vector3(217.5852f, -271.1425f, 0);
        }
        if (type == 0)
        {
            info.text = "金币不够啦！是否花0元购买10000金币大礼包？";
        }
        else if (type == 1) {
            info.text = "金币不够啦！是否花6元购买60000金币大礼包？";
        }
    }

    public void OnClose() {
        LTUIManager.instance.HidePanel("BuyCoinAlertView");
    }

    public void OkButtonClick() {


        if (type == 0)
        {
            PaymentManager.instance.StartPayment(ChargeID.Gold10000);
        }
        else { 
            PaymentManager.instance.StartPayment(ChargeID.Gold60000);
        }
    }

    public void OnDoubleCoin() {
        PaymentManager.instance.StartPayment(ChargeID.DoubleCoin);
    }

}
