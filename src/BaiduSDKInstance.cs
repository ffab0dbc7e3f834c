/*
 * Creates a handle to a static Java class on Init, and on ExitGame calls its static quitGame only
 * if that handle exists.
 */
using UnityEngine;

/// <summary>
/// 百度SDKInstance
/// </summary>
public class BaiduSDKInstance:SDKInstance
{
    public override void Init()
    {
        mJavaClass = new AndroidJavaClass("com.duoku.platform.demo.single.MainActivity");
    }
    public override void ExitGame()
    {
        Debug.Log("Use Baidu Exit.");
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("quitGame");
        }
    }
}
