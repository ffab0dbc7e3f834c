/*
 * Closes the gift panel, or starts a payment for the gift box charge.
 */
using UnityEngine;

public class GifUI : MonoBehaviour {
    public void OnClose() 
    {
        LTUIManager.instance.HidePanel("GifPanel");
    }
    
    public void OnBuyGif() 
    {		
		PaymentManager.instance.StartPayment(ChargeID.GiftBox);
    }
}
