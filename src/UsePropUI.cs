/*
 * Caches RowingControl's player flags when enabled, hides UseGamePropsPanel each frame once run
 * distance exceeds 80, and requests a double-coin prop purchase on demand.
 */
using UnityEngine;

public class UsePropUI : MonoBehaviour {
    public GameObject rightPanel;
    private PlayerFlags playerFlags;

    void OnEnable()
    {
        this.playerFlags = RowingControl.instance.playerFlags;
    }

    void Update()
    {
        if (this.playerFlags.runDistance > 80f)
        {
            LTUIManager.instance.HidePanel("UseGamePropsPanel", false);
        }
    }

    public void OnBuyDoubleCoin()
    {
        LTUIInterface.instance.PayBuyProp(PropType.DoubleCoin);
    }
}
