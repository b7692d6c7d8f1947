/*
 * Connects the game to native ad, payment, rating, quit and analytics code on Android and iOS. On
 * Android, each static method gets the current UnityPlayer activity and calls a static Java method
 * on it. On iOS, it calls imported native functions, CppBridge, or MetaUnity.invokeMeta with a
 * numeric code and a JSON string. On any other platform most calls do nothing and the queries
 * return false. GetInstance creates one persistent object and loads the saved RemoveAD flag.
 * Banner, gift, interstitial and native ad calls read that flag and are skipped once ads are
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RALTADEX.Common.Signal;


public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// The members take the numbers 0 to 7 in their declared order, from home to fail.
    /// ShowInterstitial depends on this order when it turns its int into a name.
    /// </summary>
    public enum EPageParam
    {
        home,
        main,
        pause,
        exit,
        gift,
        switchin,
        success,
        fail
    }

    private static SDKManager _instance;

    /// <summary>
    /// "__Internal" binds these to functions linked into the iOS app itself. Init, Buy and
    /// RestoreProduct call them only after checking that the platform is IPhonePlayer.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "IsProductAvailable")]
    private static extern bool IsProductAvailable();

    [DllImport("__Internal", EntryPoint = "RequstProductInfo")]
    private static extern void RequstProductInfo(string s);

    [DllImport("__Internal", EntryPoint = "BuyProduct")]
    private static extern void BuyProduct(string s);

    [DllImport("__Internal", EntryPoint = "Restore")]
    private static extern void Restore();

    [DllImport("__Internal", EntryPoint = "InitIAPManager")]
    private static extern void InitIAPManager();

    public static int pauseNum = 0;
    public static int overNum = 0;
    public static int winNUm = 0;

    /// <summary>
    /// Holds 1 when ads have been removed. It is only read from PlayerPrefs inside GetInstance, so
    /// static calls made before the first GetInstance see the default 0.
    /// </summary>
    public static int RemoveAD;
    public static string videoPos = "coin";
    /// <summary>
    /// Every platform branch compares Application.platform against these two values. The editor and
    /// desktop match neither, so they take no branch.
    /// </summary>
    private static RuntimePlatform plat = RuntimePlatform.Android;
    private static RuntimePlatform platIOS = RuntimePlatform.IPhonePlayer;

    const string REMOVE_AD = "remove_ad";

    public delegate void OnPayResult(string s);
    public OnPayResult onPaySuccessDelegate;
    public OnPayResult onPayFailedDelegate;
    public delegate void OnVideoSuccess();
    public OnVideoSuccess onVideoSuccessDelegate;

    /// <summary>
    /// On the first call, creates a GameObject with a fixed name that survives scene loads, runs
    /// Init, and then loads RemoveAD. Because the flag is loaded after Init, AdRemoved only gives
    /// its saved value from this point on. When ads are removed, HomeShowInterstitial(0) is sent,
    /// which only has an effect on Android.
    /// </summary>
    public static SDKManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            _instance = go.AddComponent<SDKManager>();
            go.name = "sdkmanager";
            DontDestroyOnLoad(go);
            _instance.Init();
            RemoveAD = PlayerPrefs.GetInt(REMOVE_AD, 0);
            if (AdRemoved())
            {
                HomeShowInterstitial(0);
            }
        }
        return _instance;
    }

    void OnDestroy()
    {
        Destroy(gameObject);
    }

    public void Init()
    {
        if (Application.platform == platIOS)
        {
            InitIAPManager();
        }

        // Clears any video reward handler, so a reward can only fire for a handler set after Init.
        onVideoSuccessDelegate = null;
    }


    /// <summary>
    /// Hides the banner before setting the flag, because HideBanner does not check RemoveAD.
    /// PlayerPrefs.Save writes the flag to storage, so GetInstance reads 1 on later launches.
    /// </summary>
    public static void OnRemoveAD()
    {
        HideBanner();
        RemoveAD = 1;
        PlayerPrefs.SetInt(REMOVE_AD, RemoveAD);
        PlayerPrefs.Save();
    }

    public static bool AdRemoved()
    {
        return RemoveAD == 1;
    }

    //支付
    public static void Buy(string money)
    {

        string s = money;
        if (Application.platform == platIOS)
        {
            BuyProduct(s);
        }
        else if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("pay", s);
                }
            }
        }
    }

    public static void RestoreProduct()
    {
        if (Application.platform == platIOS)
        {
            Restore();
        }
    }

    #region IAP callback

    /// <summary>
    /// Passes the product string to whatever handler the caller has assigned. Unlike
    /// PlayVedioCallBack, the handler is not cleared after it runs.
    /// </summary>
    public void OnPaySuccess(string s)
    {
        onPaySuccessDelegate(s);
    }

    public void OnPayFailed(string s)
    {
        onPayFailedDelegate(s);
    }

    /// <summary>
    /// Tells game code through the signal system, not through a delegate, that the gift ad
    /// succeeded.
    /// </summary>
    public void OnGiftSuccess()
    {
        SignalMgr.instance.Raise(GAME_EVT.ON_GIFT_SUCCESS);
    }
    #endregion

    #region 功能

    //评论
    public static void Comment()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("commentApp");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            CppBridge.GoToRate();
        }
    }
    #endregion


    #region 广告
    //显示banner广告
    public static void ShowBanner()
    {
        if (RemoveAD == 1)
            return;
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("showBanner");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(1, string.Empty);
        }
    }

    //隐藏banner广告
    public static void HideBanner()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("hideBanner");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(2, string.Empty);
        }
    }

    /// <summary>
    /// Always false when ads are removed. On Android, true only when isGiftAdAvailable returns
    /// exactly 1. On iOS, it sends a request and then returns IOSAdManager's hasGiftAd flag as it
    /// stands right after that call.
    /// </summary>
    public static bool IsGiftAvilable()
    {
        if (RemoveAD == 1)
            return false;
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    int ret = jo.CallStatic<int>("isGiftAdAvailable");
                    if (ret == 1)
                        return true;
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(1048580, "{\"page\":\"main\"}");
            return IOSAdManager.GetInstance().hasGiftAd;
        }
        return false;
    }

    /// <summary>
    /// Does not check RemoveAD itself; callers are expected to check IsGiftAvilable first. The iOS
    /// page parameter is the same "main" JSON used by IsGiftAvilable.
    /// </summary>
    public static void ShowGiftAd()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("showGiftAd");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(1048581, "{\"page\":\"main\"}");
        }
    }

    /// <summary>
    /// On Android, the activity opens its quit dialog. On iOS, the app quits at once with no
    /// prompt.
    /// </summary>
    public static void Exit()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("openQuitAlert");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// enable is forced to 0 when ads are removed. There is no iOS branch, so this only has an
    /// effect on Android.
    /// </summary>
    public static void HomeShowInterstitial(int enable)
    {
        if (RemoveAD == 1)
        {
            enable = 0;
        }
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("HomeShowInterstitial", enable);
                }
            }
        }
    }



    public static void ShowInterstitial(int page)
    {
        // Removed ads stop all interstitials on both platforms before any native call is made.
        if (RemoveAD == 1)
            return;
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("ShowInterstitial", page);
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            // page is cast to EPageParam and sent by name. For example, 6 gives
            // {"page":"success"}. A number outside the enum is sent as its digits.
            string param = "{\"page\":\"" + (EPageParam)page + "\"}";

            MetaUnity.invokeMeta(1048578, param);
        }
    }

    /// <summary>
    /// Unlike the gift and native checks, RemoveAD is not read here, so reward videos stay
    /// available after ads are removed. On iOS, the result is IOSAdManager's hasVideo flag read
    /// right after the request.
    /// </summary>
    public static bool IsVedioAble()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    int ret = jo.CallStatic<int>("canPlayVideo");
                    if (ret == 1)
                        return true;
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(2097153, string.Empty);
            return IOSAdManager.GetInstance().hasVideo;
        }
        return false;
    }

    public static void PlayVedio()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("playVideo");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(2097154, string.Empty);
        }
    }

    #region Native
    /// <summary>
    /// Always false when ads are removed. Otherwise, on Android the result is true only when
    /// canPlayNativeAd returns 1; on iOS it is IOSAdManager's hasNative flag.
    /// </summary>
    public static bool IsNativeAble()
    {
        if (RemoveAD == 1)
            return false;
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    int ret = jo.CallStatic<int>("canPlayNativeAd");
                    if (ret == 1)
                        return true;
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(3145729, string.Empty);

            return IOSAdManager.GetInstance().hasNative;
        }
        return false;
    }

    /// <summary>
    /// Android takes the pixel values in the order w, h, x, y. iOS gets a JSON object in which
    /// every value is quoted as a string, so x=73 is sent as "x":"73". Nothing is shown when ads
    /// are removed.
    /// </summary>
    public static void PlayNative(int w, int h, int x, int y)
    {
        if (RemoveAD == 1)
            return;
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("playNativeAd", w, h, x, y);
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            string param = "{\"x\":\"" + x.ToString() + "\", \"y\":\"" + y.ToString() + "\",\"width\":\"" + w.ToString() + "\", \"height\":\"" + h.ToString() + "\"}";

            MetaUnity.invokeMeta(3145730, param);
        }
    }

    public static void HideNative()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("hideNative");
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            MetaUnity.invokeMeta(3145731, " ");
        }
    }

    /// <summary>
    /// These switches are constants. ShowLoadingAD reads GetNativeWithBanner, which is false, so
    /// its banner is hidden.
    /// </summary>
    public static bool GetNativeWithBanner()
    {
        return false;
    }

    public static bool GetNativeWithNgs()
    {
        return true;
    }

    /// <summary>
    /// Only Android can return true, when hasIcon returns 1. Every other platform gets false.
    /// </summary>
    public static bool GetDevAdSwitch()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    int ret = jo.CallStatic<int>("hasIcon");
                    if (ret == 1)
                        return true;
                }
            }
        }

        return false;
    }

    public static void DecAdClick()
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("iconClick");
                }
            }
        }
    }
    #endregion
    #endregion

    #region Callback

    /// <summary>
    /// Runs the reward handler once and then clears it, so a repeated callback does nothing until a
    /// new handler is assigned. The string argument is not used.
    /// </summary>
    public void PlayVedioCallBack(string s)
    {
        if (onVideoSuccessDelegate != null)
        {
            onVideoSuccessDelegate();
            onVideoSuccessDelegate = null;
        }
    }
    #endregion

    /// <summary>
    /// Size and position are fractions of the screen. On 1080x1920 this gives w=(int)933.12=933,
    /// h=576, x=(int)73.44=73 and y=(int)351.36=351. Nothing happens unless IsNativeAble is true.
    /// </summary>
    public static void ShowLoadingAD()
    {
        if (IsNativeAble())
        {
            if (GetNativeWithBanner())
            {
                ShowBanner();
            }
            else
            {
                HideBanner();
            }
            PlayNative((int)(0.864f * Screen.width), (int)(0.3f * Screen.height), (int)(0.068f * Screen.width), (int)(0.183f * Screen.height));
        }

    }

    /// <summary>
    /// Does not call IsNativeAble; only PlayNative's RemoveAD check applies. On 1080x1920 this
    /// gives w=999, h=677, x=41 and y=760, after each product is cut down to an int.
    /// </summary>
    public static void ShowPopNative()
    {
        PlayNative((int)(0.9259f * Screen.width), (int)(0.3530f * Screen.height), (int)(0.03888f * Screen.width), (int)(0.39635f * Screen.height));
    }

    /// <summary>
    /// On 1080x1920 this gives w=(int)899.964=899, h=609, x=(int)91.8=91 and y=685.
    /// </summary>
    public static void ShowWinNative()
    {
        PlayNative((int)(0.8333f * Screen.width), (int)(0.3177f * Screen.height), (int)(0.0850f * Screen.width), (int)(0.35729f * Screen.height));
    }

    #region analytics

    /// <summary>
    /// The string overloads send the level name unchanged, to Android's Umeng methods or to
    /// CppBridge on iOS.
    /// </summary>
    public static void StartLevel(string level)
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("UmengStartLevel", level);
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            CppBridge.StartLevel(level);
        }
    }
    public static void FinishLevel(string level)
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("UmengFinishLevel", level);
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            CppBridge.FinishLevel(level);
        }
    }
    public static void FailLevel(string level)
    {
        if (Application.platform == plat)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("UmengFailLevel", level);
                }
            }
        }
        else if (Application.platform == platIOS)
        {
            CppBridge.FailLevel(level);
        }
    }


    public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
    {
        return null;
    }

    public static void RecordEvent(string key, int count)
    {
    }


    public static void RecordEvent(string key, Dictionary<string, string> dic, int count)
    {
    }


    public static void EnterScene(string name)
    {
    }

    public static void ExitScene(string name)
    {
    }

    /// <summary>
    /// D3 pads the number to at least three digits: 7 becomes "Level_007", 1234 becomes
    /// "Level_1234" and -5 becomes "Level_-005". FinishLevel and FailLevel below use the same
    /// format, so their names match.
    /// </summary>
    public static void StartLevel(int level)
    {
        string s = "Level_" + string.Format("{0:D3}", level);
        SDKManager.StartLevel(s);
    }

    public static void FinishLevel(int level)
    {
        string s = "Level_" + string.Format("{0:D3}", level);
        SDKManager.FinishLevel(s);
    }

    public static void FailLevel(int level)
    {
        string s = "Level_" + string.Format("{0:D3}", level);
        SDKManager.FailLevel(s);
    }

    public static void RecordStar(int star)
    {
    }

    #endregion
}
