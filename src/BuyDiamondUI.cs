/*
 * Prompts for a diamond purchase when diamonds run short. The static type, set before the panel
 * opens, chooses both the message and the charge. OnClose restores the previous game state and
 * hides the panel.
 */
using UnityEngine;

public class BuyDiamondUI : MonoBehaviour {
    public UILabel info;
    public static int type = 0;  // 0 代表购买20, 1 代表购买70，2代表购买180

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        LTUIInterface.instance.buyCurrencyTarget = LTUIInterface.BuyCurrencyTarget.None;
        // Types 0 to 2 name a diamond pack directly, while types 3 to 5 offer power-ups for 20
        // diamonds, so OKButtonClick starts the 20-diamond charge for them too. A type outside 0
        // to 5 leaves the text unchanged, and OK then starts no payment.
        if (type == 0)
        {
            info.text = "钻石不够啦！是否花2元购买20钻石？";
        }
        else if (type == 1)
        {
            info.text = "钻石不够啦！是否花6元购买70钻石？";
        }
        else if (type == 2) {
            info.text = "钻石不够啦！是否花12元购买180钻石？";
        }
        else if (type == 3)
        {
            info.text = "钻石不足，20钻石2个鲨鱼冲刺，是否购买？";
        }
        else if (type == 4)
        {
            info.text = "钻石不足，20钻石4个吸铁石，是否购买？";
        }
        else if (type == 5)
        {
            info.text = "钻石不足，20钻石4个护盾，是否购买？";
        }
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClose() {

        Master.gameState = Master.preGameState;
        LTUIManager.instance.HidePanel("BuyDiamondAlertView");
    }

    public void OKButtonClick() {

        if (type == 0 || type == 3 || type == 4 || type == 5)
        {
            PaymentManager.instance.StartPayment(ChargeID.Diamond20);
        }
        else if (type == 1)
        {
            PaymentManager.instance.StartPayment(ChargeID.Diamond70);
        }
        else if (type == 2) {
            PaymentManager.instance.StartPayment(ChargeID.Diamond180);
        }

    }
}
