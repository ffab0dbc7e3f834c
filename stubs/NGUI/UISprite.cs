// Stand-in for NGUI's UISprite: which atlas sprite it shows, its fill and size (no atlas, no drawing).
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;

	// Without an atlas the sprite keeps its size; what remains of NGUI's version is snapping to whole pixels.
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}
