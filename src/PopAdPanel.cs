using UnityEngine;

// 弹出广告面板 (AldeniaManager.popAdPanel)
public class PopAdPanel : MonoBehaviour
{
}
