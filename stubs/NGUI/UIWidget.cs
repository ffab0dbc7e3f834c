// Stand-in for NGUI's UIWidget: the size and alpha that labels and sprites share (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int height = 100;
	int mWidth = 100;

	public virtual int width { get { return mWidth; } set { mWidth = value; } }
}
