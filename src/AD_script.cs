using UnityEngine;

/// <summary>
/// The game's side of AdsManager: keeps the callbacks of the rewarded ad being shown.
/// </summary>
public class AD_script : MonoBehaviour
{
    public AdsManager ads_manager;

    AdsManager.OnCallBack reward_callback;
    AdsManager.OnCallBack cancel_callback;

    void Start()
    {
        ads_manager.InitializeAds();
    }

    // block indexes AdsManager.blockids
    public void ShowIncentivizeAds(AdsManager.OnCallBack reward, AdsManager.OnCallBack cancel, int block)
    {
        reward_callback = reward;
        cancel_callback = cancel;
        ads_manager.ShowIncentivizeAds(reward, cancel, AdsManager.blockids[block]);
    }

    // rewarded ad played to the end
    public void NewHandleShowResult()
    {
        run_once(reward_callback);
    }

    // rewarded ad failed or was skipped
    public void NewShowAdFailed()
    {
        run_once(cancel_callback);
    }

    // each kept callback runs at most once: both are dropped when either answer comes
    void run_once(AdsManager.OnCallBack callback)
    {
        reward_callback = null;
        cancel_callback = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void ShowInterstitialAds()
    {
        if (ads_manager.IsReadyInterstitialAd())
        {
            ads_manager.ShowInterstitialAds();
        }
    }
}
