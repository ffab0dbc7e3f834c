/*
 * Clears the code label each time the panel is enabled, and hands a non-empty redemption code to
 * the SDK before closing the panel.
 */
using UnityEngine;
using LitJson;

public class InputCodeUI : MonoBehaviour {
	public UILabel inputText;

	void OnEnable()
	{
		inputText.text = string.Empty;
	}
	
	void Update () {
	
	}

	void OnSure()
	{
        Debug.Log(inputText.text);
        // Empty input shows an alert and keeps the panel open; otherwise OnClose runs as soon as
        // the SDK call returns.
        if (inputText.text != null && inputText.text.Length > 0)
        {
            string cdKey = inputText.text;
            AldeniaManager.instance.aldeniaSDK.getCDKeyData(cdKey);
            OnClose();
        }
        else
        {
            LTUIManager.instance.showAlertTip("请输入兑换码！");
        }
	}

	void OnClose()
	{
		LTUIManager.instance.HidePanel("InputCodeView");
	}
}
