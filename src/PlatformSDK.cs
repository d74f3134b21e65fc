using UnityEngine;
using LitJson;

/// <summary>
/// 平台SDK接入
/// </summary>
public class PlatformSDK
{
    static AndroidJavaObject mSdk;
    static AndroidJavaObject mAdSdk;
    static bool HasSdk()
    {
        return mSdk != null;
    }

    /// <summary>
    /// 启动平台接入
    /// </summary>
    public static void Start(GameObject go)
    {
        
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <returns>返回是否处理退出逻辑</returns>
    public static bool DoExitGame()
    {
       
        // Returning false means this hook did not handle exit, so the game runs its own exit
        // logic.
        return false;
    }


    /// <summary>
    /// 调用VivoSDK支付
    /// </summary>
    /// <param name="info">原始信息</param>
    public static void VivoPay(string info)
    {
         
     }


}
