/*
 * Handles the pause panel's buttons: resume hides the panel and restarts the game, and
 * back-to-menu opens the confirmation panel.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {

    public void OnResume() {
        LTUIManager.instance.HidePanel("GamePausePanel");
        LTUIInterface.instance.ResumeGame();
    }

    public void OnBackMenu() {
        LTUIManager.instance.ShowPanel("BackMainPanel");
    }
}
