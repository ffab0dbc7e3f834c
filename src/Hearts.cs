/*
 * Colours a row of child sprites by a count: children named heart1, heart2 and so on become full
 * or empty hearts, children named start1 and so on become full or empty stars, and HideAll hides
 * every child.
 */
using UnityEngine;

public class Hearts : MonoBehaviour {
	private void UpdateHearts(int life)
	{
		gameObject.SetActiveRecursively( true );
		for(int i=0; i<transform.childCount; i++)
		{
			Transform heart = transform.FindChild("heart" + (i+1));
			heart.GetComponent<UISprite>().spriteName = i < life ? "xr_manxin" : "xr_kongxin";
			heart.GetComponent<UISprite>().MakePixelPerfect();
		}
	}

	void HideAll()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActiveRecursively(false);
		}
	}

	void UpdateStarts(int life)
	{
		gameObject.SetActive(true);
		for(int i=0; i<transform.childCount; i++)
		{
			// Each child is looked up by the name start plus its index, so every child must be
			// named that way.
			Transform heart = transform.FindChild("start" + (i+1));
			heart.GetComponent<UISprite>().spriteName = i < life ? "sj_shixing" : "sj_kongxing";
			heart.GetComponent<UISprite>().MakePixelPerfect();
		}
		
	}	
}
