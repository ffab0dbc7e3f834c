// Stand-in for NGUI's UIWidget: the width and alpha that labels and sprites share (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	int mWidth = 100;

	public virtual int width { get { return mWidth; } set { mWidth = value; } }
}
