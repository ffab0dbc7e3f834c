/*
 * Diamond-purchase prompt shown during resurrection. OnBuy records which pack is being bought on
 * buyCurrencyTarget and starts the matching charge. OnClose restores the previous game state,
 * hides this panel and declines the paid resurrection.
 */
using UnityEngine;

public class BuyDiamondTipOnResurrectionUI : MonoBehaviour {
    public UILabel info;
    public int type = 1;  // 0 代表购买20, 1 代表购买70，2代表购买180

    void OnEnable()
    {
        // This is cleared on each enable so a target left by an earlier OnBuy does not carry over
        // into this showing.
        LTUIInterface.instance.buyCurrencyTarget = LTUIInterface.BuyCurrencyTarget.None;
        
    }

    public void OnClose() {
        Master.gameState = Master.preGameState;
        // Type 1 hides the 6 panel, and any other type, 0 and 2 included, hides the 12 panel.
        if (type == 1) {
            LTUIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel",false);
        }else{
            LTUIManager.instance.HidePanel("BuyDiamondTipOnResurrection12Panel",false);
        }
        LTUIInterface.instance.PayPlayerResurrection(false);
        
    }

    public void OnBuy() {
        if(type == 0){
            LTUIInterface.instance.buyCurrencyTarget = LTUIInterface.BuyCurrencyTarget.BuyDiamond20OnResurrect;
            PaymentManager.instance.StartPayment(ChargeID.Diamond20);
        }else if (type == 1){
            LTUIInterface.instance.buyCurrencyTarget = LTUIInterface.BuyCurrencyTarget.BuyDiamond70OnResurrect;
            PaymentManager.instance.StartPayment(ChargeID.Diamond70);
        }
        else if (type == 2)
        {
            LTUIInterface.instance.buyCurrencyTarget = LTUIInterface.BuyCurrencyTarget.BuyDiamond180OnResurrect;
            PaymentManager.instance.StartPayment(ChargeID.Diamond180);
        }
    }
}
