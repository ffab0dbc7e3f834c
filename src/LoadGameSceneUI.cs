using UnityEngine;

/// <summary>
/// The loading panel: shows how far the scene and its assets have loaded.
/// </summary>
public class LoadGameSceneUI : MonoBehaviour {
	public UILabel progressLabel;
	public UISprite progressBar;

	void Update()
	{
		float progress = LTUIInterface.instance.GetLevelLoadProgress();
		progressBar.fillAmount = progress;
		progressLabel.text = Mathf.FloorToInt(progress * 100) + "%";
	}
}
