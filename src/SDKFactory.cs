/*
 * Maps an SDKType to the matching SDKInstance subclass.
 */
using UnityEngine;

/// <summary>
/// SDK工厂
/// </summary>
public class SDKFactory
{

    //获取对应SDK实例
    public SDKInstance CreateSDKInstance(SDKType type)
    {
        switch(type)
        {
            case SDKType.Qihoo:
                return new QihooSDKInstance();
            case SDKType.Baidu:
                return new BaiduSDKInstance();
            case SDKType.WanDouJia:
                return new WandoujiaSDKInstance();
            // Any type not listed gets the base SDKInstance.
            default:
                return new SDKInstance();
        }        
    }
}
