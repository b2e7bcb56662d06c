/*
 * Passes ad requests from game code to an external native bridge and logs an analytics event
 * before each show. InitVideoAdSDK fills a static array with the nine placeholder video block ids.
 * The results of rewarded ads come back through the two callback methods, which pass them to _AD
 * on h.script. In test mode the reward delegate runs directly and no ad is shown.
 */
using UnityEngine;
public class AdsManager : MonoBehaviour
{
    public static string VideoAdAppkey = "YOUR_VIDEO_AD_APPKEY";
    public static string VideoAdBlockId0 = "YOUR_VIDEO_AD_BLOCK_ID_0";
    public static string VideoAdBlockId1 = "YOUR_VIDEO_AD_BLOCK_ID_1";
    public static string VideoAdBlockId2 = "YOUR_VIDEO_AD_BLOCK_ID_2";
    public static string VideoAdBlockId3 = "YOUR_VIDEO_AD_BLOCK_ID_3";
    public static string VideoAdBlockId4 = "YOUR_VIDEO_AD_BLOCK_ID_4";
    public static string VideoAdBlockId5 = "YOUR_VIDEO_AD_BLOCK_ID_5";
    public static string VideoAdBlockId6 = "YOUR_VIDEO_AD_BLOCK_ID_6";
	public static string VideoAdBlockId7 = "YOUR_VIDEO_AD_BLOCK_ID_7";
    public static string VideoAdBlockId8 = "YOUR_VIDEO_AD_BLOCK_ID_8";

    /// <summary>
    /// Stays null until InitVideoAdSDK runs; index 0 holds VideoAdBlockId0, up to index 8 holding
    /// VideoAdBlockId8.
    /// </summary>
    public static string[] blockids;
    public static string InterstitialAdAppkey = "YOUR_INTERSTITIAL_AD_APPKEY";
    public static string InterstitialAdBlockiId = "YOUR_INTERSTITIAL_AD_BLOCK_ID";
    public bool InterstitialWriteLogFile = false;

    public bool isShowBanner = false;

    public bool isTest = false;

    public delegate void OnCallBack();

    public void InitializeAds()
    {
        InitVideoAdSDK();
    }

    public void InitVideoAdSDK()
    {
        Debug.Log("初始化广告");
        blockids = new string[] {VideoAdBlockId0,
            VideoAdBlockId1,
            VideoAdBlockId2,
            VideoAdBlockId3,
            VideoAdBlockId4,
            VideoAdBlockId5,
            VideoAdBlockId6,
            VideoAdBlockId7,
            VideoAdBlockId8
        };

    }

    public void InitInterstitialAdSDK()
    {
       
    }

    #region 横幅广告

    public void ShowBannerAds()
    {

    }

    /// <summary>
    /// The str argument is not read, so success is passed on without any detail from the caller.
    /// </summary>
    public void ShowIncentivizeAdsSuccessCallback(string str)
    {

        Debug.Log("广告播放成功");
        h.script._AD.NewHandleShowResult();
    }
    public void ShowIncentivizeAdsFailedCallback(string str)
    {
        Debug.Log("广告播放失败");
        h.script._AD.NewShowAdFailed();
    }

    public void HideBannerAds()
    {
        
    }

    public void DestroyBanner()
    {
       
    }

    #endregion

    #region 插屏广告

    public void FetchInterstitialAds()
    {
        PreloadInterstitialAd();
    }

    public void PreloadInterstitialAd()
    {

    }

    public bool IsReadyInterstitialAd()
    {
        // Returns true without checking any preload state.
        return true;
    }

    public void ShowInterstitialAds()
    {
        // The event is logged before the show call, so a click is counted even if the ad then
        // fails.
        Umeng.Analytics.Event("inter_ads_click");
        ZombieWifeExternal.ShowInterstialAd();
    }

    #endregion

    #region 激励广告

    public bool IsReadyIncentivizeAds(string VideoAdBlockId)
    {
        // The block id argument is not consulted; every id reports ready.
        return true;
    }

    public void ShowIncentivizeAds(OnCallBack rewardFun, OnCallBack cancelFun,string VideoAdBlockId)
    {
        Debug.Log(VideoAdBlockId);
        Umeng.Analytics.Event("ads_click");
        // Outside test mode, rewardFun is not called here. The outcome arrives later through the
        // success or failure callback methods.
        if (isTest)
        {
            rewardFun();
        }
        else
        {
            ZombieWifeExternal.ShowIncentivizeAds();       
        }
    }

    #endregion


}
