using UnityEngine;

public class ActivityUI : MonoBehaviour {
    public GameObject rewardCenter;
    public UILabel uidLabel; 


    // Use this for initialization
    void Start() {

    }

    void OnEnable() {
        // The reward center is hidden when IsCM() is true.
        this.rewardCenter.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        string uid = AldeniaManager.instance.aldeniaSDK.getUid();
        // A null or empty uid clears the label, so no bare "游戏ID:" prefix is shown.
        if (uid != null && uid != string.Empty)
        {
            uidLabel.text = "游戏ID:" + uid;
        }
        else {
            uidLabel.text = string.Empty;
        }
        
    }


    // Update is called once per frame
    void Update() {

    }


    void ShowWheelPanel() {
        LTUIManager.instance.ShowPanel("LotteryPanel");

    }
    void ShowExchangeCodePanel()
    {
        LTUIManager.instance.ShowPanel("InputCodeView");
    }

    void ShowExchangeCenter()
    {
        LTUIManager.instance.ShowPanel("ExchangePanel");
    }

    /// <summary>
    /// Rank is opened through SDKManager, while the other reward views go through the Aldenia SDK.
    /// </summary>
    void ShowAwardRankPanel()
    {
        SDKManager.instance.sdkInstance.ShowRank();
    }

    void ShowAcceptAwardCenter()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank(string.Empty, "reward");
    }

    void OnClose()
    {
        LTUIManager.instance.HidePanel("ActivityPanel");

    }

}
