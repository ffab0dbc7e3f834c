/*
 * Quit confirmation: OnSure exits the application, while OnCancel and OnClose both just hide the
 * exit panel.
 */
using UnityEngine;

public class ExitUI : MonoBehaviour {

    public void OnSure() {
        Application.Quit();
    }

    public void OnCancel() {

        LTUIManager.instance.HidePanel("ExitGamePanel");
    }

    public void OnClose()
    {
        this.OnCancel();
    }



}
