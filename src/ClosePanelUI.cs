using UnityEngine;

// A panel with only a close button (alerts, lottery, toy exchange): hides the panel it is on.
public class ClosePanelUI : MonoBehaviour
{
	void OnClose()
	{
		LTUIManager.instance.HidePanel(gameObject.name);
	}
}
