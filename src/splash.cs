/*
 * Shows the ads that a death and a continue call for. FullVideo shows the interstitial and
 * FullImage the StartApp ad, then each brings in the end panel. Reward shows the rewarded ad,
 * which is loaded ahead, and its reward continues the run only while the run has ended.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class splash : MonoBehaviour {

  public static splash instance;

  void Awake () {
    if(instance == null)
      instance = this;
  }

  void Start () {
    RewardBasedVideoAd.Instance.OnAdRewarded += HandleOnAdRewarded;
  }

  public void FullVideo () {
    AdmobManager.instance.ShowVideoAd();
    AdmobManager.instance.LoadRewardAd();
    PlayerController.instance.adsCompeleDie();
  }

  public void FullImage () {
    StartApp.StartAppWrapper.showAd();
    AdmobManager.instance.LoadRewardAd();
    PlayerController.instance.adsCompeleDie();
  }

  public void Reward () {
    AdmobManager.instance.ShowRewardAd();
    AdmobManager.instance.LoadRewardAd();
  }

  void HandleOnAdRewarded (object sender, Reward args) {
    if(GameManager.instance.isEndGame)
      GamePlayManager.instance.setConti();
  }
}
