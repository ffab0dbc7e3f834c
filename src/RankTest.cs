/*
 * Draws a full-width button, 100 pixels high, labelled Get RankData at the top of the screen.
 */
using UnityEngine;

public class RankTest : MonoBehaviour {
    public RankManager rankManger;
    // Use this for initialization
    void Start()
    {
        
    }
	
	void OnGUI () {
        if (GUI.Button(new Rect(0, 0, Screen.width, 100), "Get RankData"))
        {
        }
	}
}
