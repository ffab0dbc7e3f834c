using UnityEngine;

// 弹出广告面板 (AldeniaManager.popAdPanel); no ads in this build.
public class PopAdPanel : MonoBehaviour
{
}
