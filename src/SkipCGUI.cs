/*
 * Skips the running CG by telling RowingControl's cgAnimation to finish.
 */
using UnityEngine;

public class SkipCGUI : MonoBehaviour 
{
	public void SkipCG()
	{
		RowingControl.instance.cgAnimation.OverCG();
	}
}
