/*
 * Starts a Java SDK the first time ShowRank or SubmitScore runs, then forwards those calls on
 * Android. initSDK sets isInit before anything else, so it runs only once, even if it throws or
 * the platform is not Android.
 */
using UnityEngine;

/// <summary>
/// 豌豆夹SDKInstance
/// </summary>
public class WandoujiaSDKInstance : SDKInstance
{
    bool isInit;
    public void initSDK()
    {
        isInit = true;
        // Reset to null first, so a call off Android leaves no class behind.
        mJavaClass = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass = new AndroidJavaClass("com.wdj.sdk.API");
            Debug.Log("mJavaClass:" + mJavaClass);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaClass.CallStatic("init", new object[] { jo });
                }
            }
        }
    }
    public override void ShowRank()
    {
        if (!isInit)
        {
            initSDK();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("ShowRankBySDK.");
            mJavaClass.CallStatic("ShowRank");
        }
    }

    public override void SubmitScore(int score)
    {
        if (!isInit)
        {
            initSDK();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // The score is converted to a float before the call, so 1200 is passed as 1200.0.
            mJavaClass.CallStatic("Submit", new object[] { score * 1.0f });
        }
    }
}
