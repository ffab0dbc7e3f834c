using UnityEngine;

/// <summary>
/// The first run is the tutorial, until the boat has rowed past the tutorial roads once.
/// </summary>
public class TutorialManager : MonoBehaviour {

	public static TutorialManager instance;
	public bool isTutorial;

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		isTutorial = PlayerPrefs.GetInt("TutorialDone", 0) == 0;
	}

	//船驶出最后一段教学路时调用
	public void EndTutorial()
	{
		isTutorial = false;
		PlayerPrefs.SetInt("TutorialDone", 1);
		if (MusicManager.instance != null)
		{
			MusicManager.instance.PlayEndTutorial();
		}
		if (LTUIManager.instance != null && LTUIManager.instance.GetPanel("TutorialPanel") != null)
		{
			LTUIManager.instance.GetPanel("TutorialPanel").SendMessage("Hide");
		}
	}
}
