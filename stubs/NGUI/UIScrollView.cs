// Stand-in for NGUI's UIScrollView: scrolling back to where the view started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 start;

	void Awake() { start = transform.localPosition; }

	public void ResetPosition() { transform.localPosition = start; }
}
