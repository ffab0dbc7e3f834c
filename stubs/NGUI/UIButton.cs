// Stand-in for NGUI's UIButton: whether the button takes clicks (the host refuses clicks on a disabled one).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
