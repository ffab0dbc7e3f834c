/*
 * On any trigger entry this pickup hides itself, plays the panel's snack animation with argument 2
 * and the coin sound, then sends ShowGold50.
 */
using UnityEngine;

public class HanBao : MonoBehaviour {

	void OnTriggerEnter(Collider player) {
		gameObject.SetActiveRecursively (false);
		//add bingganhe
		if (LTUIManager.instance != null) {
			LTUIManager.instance.CallPanelFunction("GameRunPanel","PlayBingGanAni",2);
		}
		
		if(MusicManager.instance!=null)
		{
			MusicManager.instance.PlayCoin();
		}

		if (LTUIManager.instance != null && LTUIManager.instance.GetPanel ("GameRunPanel") != null) {
			// DontRequireReceiver stops a panel without ShowGold50 from logging an error.
			LTUIManager.instance.GetPanel ("GameRunPanel").SendMessage ("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
