using UnityEngine;

/// <summary>
/// MonoBehaviour单例SDK管理器
/// </summary>
public class SDKManager:MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static SDKManager instance = null;
    /// <summary>
    /// sdkInstance
    /// </summary>
    public SDKInstance sdkInstance;
    //SDK类型
    public SDKType type;
    /// <summary>
    /// instance is set in Awake, but sdkInstance only in Start, so code running in another Awake
    /// sees sdkInstance as null.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        SDKFactory factory = new SDKFactory();
        sdkInstance = factory.CreateSDKInstance(type);
        sdkInstance.Init();
    }
}
