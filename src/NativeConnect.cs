/*
 * Bridges the game to Android native code: each call method forwards a string to a static method
 * on one fixed Java class, and the nativeCallBack_ methods are the entry points that deliver
 * results back. Callbacks passed to callLogin and callExit are stored in fields and run later by
 * the matching nativeCallBack_ method, so only the most recently passed callback of each kind is
 * kept. Login and change-account results also update the cached OpenId. The instance lives on a
 * persistent GameObject named NativeConnect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Native交互类
/// </summary>
public class NativeConnect : MonoBehaviour
{
    private static NativeConnect _connect;

    public const string AndroidConnectClassName = "com.AlsaVex.HelixRush.UnityConnect";
    const string AndroidConfigClassName = "com.AlsaVex.HelixRush.BuildConfig"; 

    /// <summary>
    /// 登录后的OpenId
    /// </summary>
    private string SDK_OPEN_ID = string.Empty;
    /// <summary>
    /// SDK登录回调
    /// </summary>
    private Action<string> callBack_Login;
    /// <summary>
    /// SDK切换账号回调
    /// </summary>
    private Action<string> callBack_ChangeAccount;
    /// <summary>
    /// SDK退出回调
    /// </summary>
    private Action<string> callBack_Exit;

    /// <summary>
    /// Private so other code can't construct it; the single instance comes from AddComponent in
    /// Connect.
    /// </summary>
    private NativeConnect()
    {
    }

    // 实例化
    public static NativeConnect Connect
    {
        get
        {
            if (_connect == null)
            {
                // Created on first access and kept across scene loads; unlike BaseManage, it uses
                // its own object rather than AllManage.
                GameObject go = new GameObject();
                go.name = "NativeConnect";
                _connect = go.AddComponent<NativeConnect>();
                DontDestroyOnLoad(go);
            }

            return _connect;
        }
    }
    /// <summary>
    /// 设备号
    /// </summary>
    public string DeviceCode
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    // 游戏渠道
    public int GameChannelId
    {
        get
        {
            // Read from the native build config on every access, not cached.
            return UnityCallAndroid.GetStaticVariable<int>(AndroidConfigClassName, "GAME_CHANNEL_ID");
        }
    }
    /// <summary>
    /// SDK是否可以切换账号
    /// </summary>
    public bool SDKChangeAccount
    {
        get
        {
            return UnityCallAndroid.GetStaticVariable<bool>(AndroidConfigClassName, "SDK_CHANGE_ACCOUNT");
        }
    }
    /// <summary>
    /// 获取登录后SDK返回的OpenId
    /// </summary>
    public string SDKOpenId
    {
        get
        {
            // Empty until a login or change-account result has arrived from native code.
            return SDK_OPEN_ID;
        }
    }

    /// <summary>
    /// 调用SDK方法
    /// </summary>
    public void callLogin(string info, Action<string> callbackLogin, Action<string> callbackChangeAccount)
    {
        callBack_Login = callbackLogin;
        // Stored because the result arrives later, through nativeCallBack_Login or
        // nativeCallBack_ChangeAccount.
        callBack_ChangeAccount = callbackChangeAccount;

        UnityCallAndroid.CallStaticFunction(AndroidConnectClassName, "callSDKLogin", info);
    }

    /// <summary>
    /// 调用SDK方法
    /// </summary>
    public void callExit(string info, Action<string> callBackExit)
    {
        callBack_Exit = callBackExit;

        UnityCallAndroid.CallStaticFunction(AndroidConnectClassName, "callSDKExit", info);
    }

    /// <summary>
    /// 调用SDK方法
    /// </summary>
    public void callChangeAccount(string info)
    {
        UnityCallAndroid.CallStaticFunction(AndroidConnectClassName, "callSDKChangeAccount", info);
        // The change-account callback fires at once with an empty string, before any native result
        // arrives; nativeCallBack_ChangeAccount later fires it again with the new OpenId.
        if (callBack_ChangeAccount != null)
        {
            callBack_ChangeAccount(string.Empty);
        }
    }

    /// <summary>
    /// 调用SDK方法
    /// </summary>
    public void callReportRoleInfo(string info)
    {
        UnityCallAndroid.CallStaticFunction(AndroidConnectClassName, "callSDKReportRoleInfo", info);
    }

    /// <summary>
    /// 调用SDK支付
    /// </summary>
    public void callPay(string payinfo)
    {

    }

    /// <summary>
    /// 调用SDK方法
    /// </summary>
    public void showToast(string str)
    {
        UnityCallAndroid.CallStaticFunction
            (AndroidConnectClassName, "showToast", str);
    }

    /// <summary>
    /// 上报SDK方法
    /// </summary>
    public void PostEvent(string category, string action, string label)
    {
        // Any null or empty part logs an error and sends nothing.
        if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(action) || string.IsNullOrEmpty(label))
        {
            Debug.LogError("PostEvent parameter have null");
        }
        else
        {
            // Parts are joined with '#', e.g. ("game", "start", "level1") becomes
            // "game#start#level1".
            string info = string.Format("{0:s}#{1:s}#{2:s}", category, action, label);
            UnityCallAndroid.CallStaticFunction(AndroidConnectClassName, "postEvent", info);
        }
    }

    /// <summary>
    /// SDK登录后回调给Unity的方法
    /// </summary>
    public void nativeCallBack_Login(string info)
    {
        // The OpenId is cached before the callback runs, so SDKOpenId already holds it inside that
        // callback.
        SDK_OPEN_ID = info;
        if (callBack_Login != null)
        {
            callBack_Login(info);
        }
    }

    /// <summary>
    /// SDK切换账户后回调给Unity的方法
    /// </summary>
    public void nativeCallBack_ChangeAccount(string info)
    {
        SDK_OPEN_ID = info;
        if (callBack_ChangeAccount != null)
        {
            callBack_ChangeAccount(info);
        }
    }

    /// <summary>
    /// SDK退出后回调给Unity的方法
    /// </summary>
    public void nativeCallBack_Exit(string info)
    {
        if (callBack_Exit != null)
        {
            callBack_Exit(info);
        }
    }
}
