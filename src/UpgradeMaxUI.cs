using UnityEngine;

// 一键满级: pays to take roleId straight to the top level; OnPaymentSuccess hides the panel.
public class UpgradeMaxUI : MonoBehaviour
{
	public int roleId;
	public UILabel levelLabel;

	void Flush()
	{
		levelLabel.text = "LV." + LTUIInterface.instance.GetRoleLevel(roleId) + " → LV." + LTUIInterface.instance.GetRoleMaxLevel();
	}

	void OnBuy()
	{
		LTUIInterface.instance.PayMaxLevelUpgradeRold(roleId);
	}

	void OnClose()
	{
		LTUIManager.instance.HidePanel("OneKeyFullLevelPanel", false);
	}
}
