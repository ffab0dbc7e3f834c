/*
 * Fills the about panel each time it is enabled. The game name label gets a fixed title, the other
 * label gets a disclaimer chosen by the SDK channel ID, and OnClose hides the panel by name.
 */
using UnityEngine;

public class AboutUI : MonoBehaviour {
    public UILabel other;
    public UILabel gameName;

    void OnEnable() {
        gameName.text = "蜡笔小新3D大冲浪";
        // Channel IDs 2000000 and 3000000 each get their own disclaimer text, while 1000000 and
        // any unmatched ID clear the label.
        if (AldeniaManager.instance.aldeniaSDK.getChannelID() == "1000000")
        {
            other.text = string.Empty;
        }
        else if (AldeniaManager.instance.aldeniaSDK.getChannelID() == "2000000")
        {
            other.text = "免责声明:本游戏的版权归示例工作室所有,游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场,中国联通对此不承担任何法律责任.";
        }
        else if (AldeniaManager.instance.aldeniaSDK.getChannelID() == "3000000")
        {
            other.text = "免责声明:本游戏的版权归示例工作室所有,游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场,中国电信对此不承担任何法律责任.";
        }
        else
        {
            other.text = string.Empty;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    public void OnClose()
    {
        LTUIManager.instance.HidePanel("AboutPanel");

    }
}
