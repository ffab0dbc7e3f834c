/*
 * Every method is virtual with an empty body, so a subclass replaces only the calls its channel
 * needs. The protected mJavaClass is not assigned anywhere in this class.
 */
using UnityEngine;

// 渠道SDK基类: without a channel (SDKType.None) every call does nothing.
public class SDKInstance
{
    protected AndroidJavaClass mJavaClass;

    public virtual void Init()
    {
    }

    public virtual void ExitGame()
    {
    }

    public virtual void ShowRank()
    {
    }

    public virtual void SubmitScore(int score)
    {
    }

    public virtual void pay(int cash, int number, string props, int source = 1)
    {
    }

    public virtual void buy(string name, int number, string coinType, int coin)
    {
    }
}
