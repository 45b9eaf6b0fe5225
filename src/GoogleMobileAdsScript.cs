using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.UI;
using belvolor.LogSystem;

public class GoogleMobileAdsScript : MonoBehaviour {

    InterstitialAd interstitial;
    public Action InterstitialAdsCloseAction;
    public Action<bool> RewardAdsCloseAction;
    bool IsGetReward;
    RewardBasedVideoAd rewardBasedVideo;

    private void Start()
    {
        DontDestroyOnLoad(this);
#if UNITY_EDITOR
        string appId = "unused";
#elif UNITY_ANDROID
        string appId = "ca-app-pub-0000000000000000~0000000000";
#else
        string appId = "unexpected_platform";
#endif

        MobileAds.Initialize(appId);
        RequestInterstitial();

        InitRewardAd();
    }


    #region InterstitialAds

    public bool ShowInterstitialAds()
    {
        if (interstitial.IsLoaded())
        {

            LogManager.OnLog("ShowAds  记载完成 ");
            interstitial.Show();
            return true;
        }
        else
        {
            LogManager.OnLog("ShowAds 未加载完成");
            return false;
        }
    }
    #endregion

    #region RewardAds
    public bool RewardAdIsLoaded()
    {
        return rewardBasedVideo.IsLoaded();
    }

    public void ShowRewardAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
        }
    }

    public void InitRewardAd()
    {

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestRewardBasedVideo();
    }
    public void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/1111111111";
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        LogManager.OnLog("HandleRewardBasedVideoLoaded event received");
    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        LogManager.OnLog("HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        LogManager.OnLog("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        LogManager.OnLog("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {

        RewardAdsCloseAction(IsGetReward);
        RequestRewardBasedVideo();
        IsGetReward = false;
        LogManager.OnLog("HandleRewardBasedVideoClosed");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        IsGetReward = true;
        LogManager.OnLog("HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        LogManager.OnLog("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion
    public void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = "ca-app-pub-0000000000000000/2222222222";
#elif UNITY_IPHONE
        string adUnitId = "ca-app-pub-3940256099942544/4411468910";
#else
        string adUnitId = "unexpected_platform";
#endif

        // Clean up interstitial ad before creating a new one.

        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += HandleOnAdLoaded;
        this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        this.interstitial.OnAdOpening += HandleOnAdOpened;
        this.interstitial.OnAdClosed += HandleOnAdClosed;
        this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

        // Load an interstitial ad.
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        this.interstitial.LoadAd(request);
    }
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        LogManager.OnLog("广告加载完成");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        LogManager.OnLog("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        LogManager.OnLog("显示广告");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        LogManager.OnLog("关闭广告");
        if (InterstitialAdsCloseAction != null)
        {

            InterstitialAdsCloseAction();
        }
        RequestInterstitial();
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        print("OnAdOpened在用户点击打开另一个应用程序（例如Google Play商店）后，在当前应用程序背景下调用此方法");
    }
}
