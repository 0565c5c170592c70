/*
 * Connects one scene object to the ad plugin, and other scripts reach it through the static
 * instance. Start builds the banner and interstitial and attaches handlers, so the public calls
 * fail on null fields if made before Start runs. Banner and interstitial calls only send a
 * request, and the ad appears later from its load event. The rewarded ad needs LoadRewardAd, then
 * ShowRewardAd once it has loaded.
 */
using UnityEngine;
using System;

using GoogleMobileAds.Api;



public class AdmobManager : MonoBehaviour {


    #region Public Properties=============================================
    /// <summary>
    /// Only the first AdmobManager to wake sets this, and later copies leave it pointing at the
    /// first.
    /// </summary>
    public static AdmobManager instance =null;
    #endregion

    #region Private Paramter==============================================

    private const string m_idBannerAds = "ca-app-pub-3940256099942544/6300978111";
    private const string m_idVideoAds = "ca-app-pub-3940256099942544/1033173712";
    private const string m_idRewardAds = "ca-app-pub-3940256099942544/5224354917";

    private const string m_idTestDevice = "";

    
    private BannerView m_BannerAd;
    private InterstitialAd m_VideoAd;
    private RewardBasedVideoAd m_RewardAd;
    
    #endregion

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start () {
        
        // The rewarded ad is the plugin's single shared object, unlike the banner and
        // interstitial, which are created here.
        m_RewardAd = RewardBasedVideoAd.Instance;
        // Called when the ad is closed.
        m_RewardAd.OnAdClosed += HandleOnAdClosed;
        // Called when an ad request failed to load.
        m_RewardAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        m_RewardAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        // Called when an ad request has successfully loaded.
        m_RewardAd.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad is shown.
        m_RewardAd.OnAdOpening += HandleOnAdOpening;
        // Called when the user should be rewarded for watching a video.
        m_RewardAd.OnAdRewarded += HandleOnAdRewarded;
        // Called when the ad starts to play.
        m_RewardAd.OnAdStarted += HandleOnAdStarted;



        // The banner is only built here and stays hidden until ShowBannerAd requests it and the
        // load event fires.
        m_BannerAd = new BannerView(m_idBannerAds, AdSize.SmartBanner, AdPosition.Bottom);

        m_VideoAd = new InterstitialAd(m_idVideoAds);

        // These handlers are attached before any request, so no load event can arrive without a
        // handler to show the ad.
        m_BannerAd.OnAdLoaded += OnBannerAdLoaded;
        m_VideoAd.OnAdLoaded += OnVideoAdLoaded;


    }

    private void OnGui()
    {
    }


    public void ShowBannerAd()
    {
        // Each call sends a fresh request, and every successful load shows the banner through
        // OnBannerAdLoaded.
        m_BannerAd.LoadAd(GetAdRequest());
    }


    public void ShowVideoAd()
    {
        // An interstitial shows only once, so each call takes a new one.
        m_VideoAd = new InterstitialAd(m_idVideoAds);
        m_VideoAd.OnAdLoaded += OnVideoAdLoaded;
        m_VideoAd.LoadAd(GetAdRequest());
    }


    public void LoadRewardAd()
    {
        Debug.Log("LoadRewardAd------");
        // This request is plain and lacks the keyword that GetAdRequest adds.
        m_RewardAd.LoadAd(new AdRequest.Builder().Build(), m_idRewardAds);
    }

    public void ShowRewardAd()
    {
        // If nothing has loaded yet, the call returns without showing or loading anything, so the
        // caller must load and retry.
        if (m_RewardAd.IsLoaded())
        {
            Debug.Log("ShowRewardAd------");
            
            m_RewardAd.Show();
        }
        else
        {

        }
    }



    /// <summary>
    /// Builds a new request on every call, shared by the banner and interstitial, with the "game"
    /// keyword.
    /// </summary>
    private AdRequest GetAdRequest()
    {
        return new AdRequest.Builder()
            .AddKeyword("game")
            .AddTestDevice(string.Empty)
            .Build();
    }

    // ---------------------------------------------------------------------

    private void OnBannerAdLoaded(object sender, EventArgs args)
    {
        m_BannerAd.Show();
    }

    private void OnVideoAdLoaded(object sender, EventArgs args)
    {
        // The interstitial covers the screen as soon as any load completes.
        m_VideoAd.Show();
    }



    #region HandleRewardBasedVideo Events

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {

    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    public void HandleOnAdOpening(object sender, EventArgs args)
    {

    }

    public void HandleOnAdStarted(object sender, EventArgs args)
    {

    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {

    }

    public void HandleOnAdRewarded(object sender, Reward args)
    {
        // No spaces are added, so an amount of 10 and type "coins" print "You just got10coins!".
        MonoBehaviour.print(
            "You just got" + args.Amount + args.Type + "!");
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    public void HandleOnAdCompleted(object sender, EventArgs args)
    {
        
    }

    #endregion





}
