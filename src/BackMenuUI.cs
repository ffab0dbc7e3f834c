/*
 * Handles the back-to-main-menu confirmation. OnClose only hides this panel, while OnConfirm banks
 * the round's coins, hides the in-game panels and any running tutorial, then loads the menu scene.
 */
using UnityEngine;

public class BackMenuUI : MonoBehaviour {

    public void OnClose() {
        LTUIManager.instance.HidePanel("BackMainPanel");
    }

    public void OnConfirm() {
        AddReward();
        LTUIManager.instance.HidePanel("GamePausePanel");
        LTUIManager.instance.HidePanel("GameRunPanel");
        LTUIManager.instance.HidePanel("BackMainPanel");
        if (TutorialManager.instance.isTutorial)
        {
            LTUIManager.instance.GetPanel("TutorialPanel").SendMessage("Hide");
        }
        // OnMenuLoaded is passed as the callback, so MainPanel is shown only after the menu scene
        // reports it has loaded.
        LTUIInterface.instance.GotoMenuScene(new LTUIInterface.OnMenuSceneLoaded(OnMenuLoaded));
    }

    void AddReward() {
        // The Coin item receives this round's coin total.
        ItemManager.instance.AddItem(ItemID.Coin, LTUIInterface.instance.GetPlayerSingleRoundCurrency(CurrencyType.Coin));
    }

    void OnMenuLoaded()
    {
        Debug.Log("PauseUI  :  OnMenuLoaded");
        LTUIManager.instance.ShowPanel("MainPanel");
    }
}
