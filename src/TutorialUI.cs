using UnityEngine;

/// <summary>
/// The tutorial's hint panel; Hide closes it (BackMenuUI and the tutorial's end send it).
/// </summary>
public class TutorialUI : MonoBehaviour {
	void Hide()
	{
		LTUIManager.instance.HidePanel("TutorialPanel", false);
	}
}
