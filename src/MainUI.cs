/*
 * Each button handler opens a panel through LTUIManager, hands off to the Start object, or toggles
 * music. OnMusic saves the mute flag that BootCtrl reads at the next boot.
 */
using UnityEngine;

// Main menu panel: the handlers behind its buttons.
public class MainUI : MonoBehaviour
{
	void OnStart()
	{
		LTUIManager.instance.HidePanel("MainPanel", false);
		// StartSceneCtrl拉近镜头后打开RolesPanel
		GameObject.Find("Start").SendMessage("ZoomIn");
	}

	void OnStore()
	{
		LTUIManager.instance.ShowPanel("StorePanel");
	}

	void OnActivity()
	{
		LTUIManager.instance.ShowPanel("ActivityPanel");
	}

	void OnAbout()
	{
		LTUIManager.instance.ShowPanel("AboutPanel");
	}

	void OnHelp()
	{
		LTUIManager.instance.ShowPanel("HelpPanel");
	}

	void OnExit()
	{
		LTUIManager.instance.ShowPanel("ExitGamePanel");
	}

	void OnGift()
	{
		LTUIManager.instance.ShowPanel("GifPanel");
	}

	void OnMusic()
	{
		MusicManager.instance.Toogle();
		// The flag is read back after Toogle, so it always matches the music's actual state.
		LTUIInterface.instance.IsMute = !MusicManager.instance.IsMusicOn;
	}
}
