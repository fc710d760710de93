/*
 * Drives Appodeal ads. Init registers four ad types and sets this object as the rewarded-video
 * listener. Banners and skippable videos show at once. Rewarded and interstitial requests only set
 * a flag that Update polls until the ad is loaded. CheckShow gates every show path except rewarded
 * video.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class Ads : MonoBehaviour, IRewardedVideoAdListener {
  void Awake() {
    Init();
  }
  private string appKey = "YOUR_APPODEAL_APP_KEY";
  public void Init()
  {
    Appodeal.disableLocationPermissionCheck();
    Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
      Appodeal.setRewardedVideoCallbacks(this);
  }

  public void showInterstitial()
  {
      if (CheckShow())
      {
          Appodeal.show(Appodeal.INTERSTITIAL, "interstitial_button_click");
      }
  }

  public void showSkippableVideo()
  {
      if (CheckShow())
      {
          Appodeal.show(Appodeal.SKIPPABLE_VIDEO, "skippable_video_button_click");
      }
  }
  private bool reward;
  public void showRewardedVideo()
  {
      // The show is deferred: Update displays the video on the first frame it reports loaded, then
      // clears the flag so it plays once.
      reward = true;
  }

  private bool ads_show;
  void Update(){
      if (reward && Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
      {
          reward = false;
         Appodeal.show(Appodeal.REWARDED_VIDEO);
      }
      if (ads_show && Appodeal.isLoaded(Appodeal.INTERSTITIAL))
      {
          ads_show = false;
          Appodeal.show(Appodeal.INTERSTITIAL);
      }
  }

  public void showBanner()
  {
      if (CheckShow())
      {
          Appodeal.show(Appodeal.BANNER_BOTTOM, "banner_button_click");
      }
  }

  public void showInterstitialOrVideo()
  {
      if (CheckShow())
      {
          ads_show = true;
      }
  }

  public void hideBanner()
  {
      Appodeal.hide(Appodeal.BANNER);
  }

  public bool CheckShow()
  {
      // Returns false only when the saved "other"/"ads" value equals this exact string; any other
      // value allows ads.
      if (PrefsJSON.GetString("other", "ads") == "57e518d2f24eed558c75c7494ec88939")
      {
          return false;
      }
      return true;
  }

 public void onRewardedVideoLoaded() {
        Debug.Log("Rewarded Video loaded");
    }
    public void onRewardedVideoFailedToLoad() {
        Debug.Log("Rewarded Video failed");
    }
    public void onRewardedVideoShown() {
        Debug.Log("Rewarded Video opened");
    }
    public void onRewardedVideoClosed() {
        Debug.Log("Rewarded Video closed");
    }
    public void onRewardedVideoFinished(int amount, string name) {
        // The reward is a fixed 1000; the amount and name passed in are ignored.
        MoneyTransaction.AddMoney(1000, true);
    }
}
