/*
 * Connects a Unity component to three SDKs: the Together.TGSDK ad SDK, the Facebook SDK and
 * AppsFlyer. Awake initializes all three, and Start then preloads ads, so the ad SDK is
 * initialized before PreloadAd runs. Static methods let other code show full-screen ads and
 * banners, log in with Facebook and report purchases. Results come back through the delegates
 * declared here, which AdsShow wraps into the ad SDK's global callbacks. Static state is shared
 * between the SDK callbacks and callers: the Facebook-ready flag, the app link URL and the
 * video-ready flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Function;
using Facebook.Unity;

public class GameSdksManager : MonoBehaviour
{
    /// <summary>
    /// Passed to AdsShow; scene and name are forwarded exactly as the ad SDK supplies them.
    /// </summary>
    public delegate void OnAdShowSuccess(string scene, string name);
    public delegate void OnAdShowFailed(string scene, string name, string error);
    public delegate void OnAdClose(string scene, string name, bool award);
    public delegate void OnAdClick(string scene, string name);
    
    /// <summary>
    /// id is the Facebook user id on success and null on failure.
    /// </summary>
    public delegate void OnFBLogin(bool success, string id);

    /// <summary>
    /// Becomes true only inside the FB.Init success callback and is read through isFbInit.
    /// </summary>
    private static bool fb = false;
    /// <summary>
    /// Filled asynchronously by FBGetAPPLinkUrl, so it stays null until Facebook init and the app
    /// link request have both completed.
    /// </summary>
    private static string appLinkUrl;
    /// <summary>
    /// Set by the interstitial-video loaded callback, then overwritten by each AdsShow call with
    /// the SDK's current availability.
    /// </summary>
    static bool isvideoReady = false;

    /// <summary>
    /// AdsShow picks between the video and table slots by ad type, and banners pick the top or
    /// center slot by position.
    /// </summary>
    private const string ADS_APP_ID = "YOUR_ADS_APP_ID";
    private const string ADS_VIDEO_ID = "YOUR_ADS_VIDEO_ID";
    private const string ADS_TOPBANNER_ID = "YOUR_ADS_TOPBANNER_ID";
    private const string ADS_CENTERBANNER_ID = "YOUR_ADS_CENTERBANNER_ID";
    private const string ADS_TABLE_ID = "YOUR_ADS_TABLE_ID";

    private const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    private const string APPSFLYER_APP_ID  = "YOUR_APPSFLYER_APP_ID";

	void Awake ()
	{
        AdsInit();
        FacebookInit();
        AppsFlyerInit();
    }
	
	void Start ()
	{
        AdsPreload();
    }

    /// <summary>
    /// Stays false until the Facebook init callback fires.
    /// </summary>
    public static bool isFbInit
    {
        get { return fb; }
    }

    /// <summary>
    /// The app link request is chained into the success callback, so it runs only after FB.Init has
    /// finished.
    /// </summary>
    public static void FacebookInit()
    {
        FB.Init(delegate ()
        {
            Debug.Log("FB.AppId: " + FB.AppId);
            Debug.Log("FB.GraphApiVersion: " + FB.GraphApiVersion);
            fb = true;
            FBGetAPPLinkUrl();
        }, delegate (bool isUnityShutDown)
        {
            Debug.Log("FB OnHideUnity： " + isUnityShutDown); });
    }

    private static void FBGetAPPLinkUrl()
    {
        FB.GetAppLink((result) =>
        {
            Debug.Log(result.RawResult);
            appLinkUrl = result.Url;
        });
    }

    /// <summary>
    /// Success is judged by FB.IsLoggedIn rather than by the result object, and the user id is read
    /// from the current access token; onFbLogin may be null.
    /// </summary>
    public static void FBLogin(OnFBLogin onFbLogin = null)
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, delegate (ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                if (onFbLogin != null)
                    onFbLogin(true, AccessToken.CurrentAccessToken.UserId);
            }
            else
            {
                if (onFbLogin != null)
                    onFbLogin(false, null);
            }
        });
    }

    public static void AdsInit()
    {
        Together.TGSDK.Initialize(ADS_APP_ID);
    }

    /// <summary>
    /// The handlers are assigned after PreloadAd is called. They only log, except the
    /// interstitial-video one, which also sets isvideoReady.
    /// </summary>
    public static void AdsPreload()
    {
        Together.TGSDK.PreloadAd();

        Together.TGSDK.PreloadAdSuccessCallback = delegate (string ret)
        {
            Debug.LogError("--------->广告配置数据获取成功<---------");
        };

        Together.TGSDK.PreloadAdFailedCallback = delegate (string error)
        {
            Debug.LogError("--------->广告配置数据获取失败<---------");
        };

        Together.TGSDK.AwardVideoLoadedCallback = delegate (string ret)
        {
            Debug.LogError("--------->奖励视频广告已经准备好<---------");
        };

        Together.TGSDK.InterstitialVideoLoadedCallback = delegate (string ret)
        {
            isvideoReady = true;
            Debug.LogError("--------->插屏视频广告已经准备好<---------");
        };

        Together.TGSDK.InterstitialLoadedCallback = delegate (string ret)
        {
            Debug.LogError("--------->静态插屏广告已经准备好<---------");
        };
    }

    /// <summary>
    /// Game time is paused while an ad runs and set back to 1 when the ad is not ready, when
    /// showing fails or when the ad closes. For example, TABLE checks and shows the table slot, and
    /// VIDEO checks and shows the video slot.
    /// </summary>
    public static void AdsShow(ADSType type, OnAdClose close_callback, OnAdShowSuccess success_callback = null, OnAdShowFailed fail_callback = null, OnAdClick click_callback = null)
    {
        Time.timeScale = 0;

        // An ad that has not loaded is not shown: the failure is reported and the game goes on.
        isvideoReady = Together.TGSDK.CouldShowAd(type == ADSType.TABLE ? ADS_TABLE_ID : ADS_VIDEO_ID);
        // On this path the failure callback receives "0" for both scene and name.
        if (isvideoReady == false)
        {
            if (fail_callback != null)
                fail_callback("0", "0", "预加载广告视频广告失败");
            Time.timeScale = 1;
            return;
        }

        switch (type)
        {
            case ADSType.TABLE:
                Together.TGSDK.ShowAd(ADS_TABLE_ID);
                break;
            case ADSType.VIDEO:
                Together.TGSDK.ShowAd(ADS_VIDEO_ID);
                break;
            default:
                break;
        }

        // These are global SDK properties, so each AdsShow call replaces the handlers set by the
        // previous call, and only the latest caller is notified.
        Together.TGSDK.AdShowSuccessCallback = delegate (string scene, string name)
        {
            if (success_callback != null)
                success_callback(scene, name);
        };

        Together.TGSDK.AdShowFailedCallback = delegate (string scene, string name, string error)
        {
            Debug.LogError("--------->广告播放失败<---------");
                
            if (fail_callback != null)
                fail_callback(scene, name, error);
            Time.timeScale = 1;
        };

        Together.TGSDK.AdCloseCallback = delegate (string scene, string name, bool award)
        {
            Debug.LogError("--------->用户关闭广告<---------");

            if (close_callback != null)
                close_callback(scene, name, award);
            Time.timeScale = 1;
        };

        Together.TGSDK.AdClickCallback = delegate (string scene, string name)
        {
            if (click_callback != null)
                click_callback(scene, name);
        };
    }

    /// <summary>
    /// Nothing is shown when GameDataManager exists and REMOVE_ADS is 1; if there is no instance,
    /// the banner is still shown. The config is applied first, and the banner is shown only if the
    /// SDK reports it as available.
    /// </summary>
    public static void BannerShow(int p_pos, BannerType type, float x, float y, float width, float height, int interval)
    {
        if (GameDataManager.Instance && GameDataManager.Instance.gameData.REMOVE_ADS == 1)
            return;

        Debug.LogError("--------->BannerShow<---------");
        // p_pos 0 selects the top banner, and any other value selects the center banner.
        string adId = (p_pos == 0) ? ADS_TOPBANNER_ID : ADS_CENTERBANNER_ID;
        Together.TGSDK.SetBannerConfig(adId, type.ToString(), x, y, width, height, interval);
        if (Together.TGSDK.CouldShowAd(adId))
            Together.TGSDK.ShowAd(adId);
    }

    /// <summary>
    /// Uses the same position mapping as BannerShow, so callers must pass the same p_pos they used
    /// to show the banner.
    /// </summary>
    public static void BannerClose(int p_pos)
    {
        Debug.LogError("--------->BannerClose<---------");
        Together.TGSDK.CloseBanner((p_pos == 0) ? ADS_TOPBANNER_ID : ADS_CENTERBANNER_ID);
    }

    public static void TestAdsShow()
    {
        Together.TGSDK.ShowTestView(ADS_VIDEO_ID);
    }

    public static void AppsFlyerInit()
    {
        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        AppsFlyer.setAppID("com.example.geometrywar");
        // The second argument names the object that receives AppsFlyer's callbacks.
        AppsFlyer.init(APPSFLYER_DEV_KEY, "AppsFlyerTrackerCallbacks");
    }

    /// <summary>
    /// cost is sent unchanged as the revenue, with the currency fixed to USD and the quantity to 1;
    /// for example "0.99" becomes af_revenue "0.99".
    /// </summary>
    public static void SendPurchaseEvent(string cost)
    {
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("af_currency", "USD");
        eventValue.Add("af_revenue", cost);
        eventValue.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", eventValue);
    }
}
