/*
 * Routes SDK calls to a static Java class on Android. Init creates the class, fetches the current
 * Unity activity and passes it to the Java init. pay and buy forward their arguments unchanged.
 * Off Android, Init does not set mJavaClass, so pay and buy only log unless it was set elsewhere.
 */
using UnityEngine;

/// <summary>
/// 360
/// </summary>
public class QihooSDKInstance:SDKInstance
{
    public override void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("Init QihooSDK");
            mJavaClass = new AndroidJavaClass("com.aldenia.sdk360.sdk.QhAPI");
            Debug.Log("mJavaClass:" + mJavaClass);
            // The using blocks dispose the UnityPlayer class and activity references once init
            // returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    Debug.Log("Init QihooSDK Start");
                    mJavaClass.CallStatic("init", new object[] { jo });
                    Debug.Log("Init QihooSDK End");
                }
            }
        }
    }
    public override void pay(int cash, int number, string props, int source = 1)
    {
        Debug.Log("QihooSDK pay: " + cash + " " + number + " " + props + " " + source);
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("pay", new object[] { cash, number, props, source });
        }
    }

    public override void buy(string name, int number, string coinType, int coin)
    {
        Debug.Log("QihooSDK buy: " + name + " " + number + " " + coinType+ " " + coin);
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("buy", new object[] { name, number, coinType, coin });
        }          
    }
}
