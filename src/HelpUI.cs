/*
 * Closes the help panel when its close handler is called.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void OnClose() 
    {
        LTUIManager.instance.HidePanel("HelpPanel");
    }
}
