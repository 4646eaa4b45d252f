/*
 * Shows Unity Ads from one component that Start publishes as Ads.main. ShowAd plays a placement
 * when it is ready and adds one hint only if the viewer finishes it. ShowInterstitial plays the
 * interstitial, and when it closes, with any result, the next stage opens if
 * actionAfterCloseIntertitial was set to OpenStage beforehand.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour {
    public  enum    ActionAfterCloseInterstitial { None, OpenStage }
    public  static  Ads                             main;
    public  static  ActionAfterCloseInterstitial    actionAfterCloseIntertitial;
    const   string  gameId = "YOUR_GAME_ID";
    const   string  placementInterstitial = "video";
    void Start () {
        main = this;
        Advertisement.Initialize(gameId, false);
    }
    public bool IsUnityAdsIsReady (string placement) {
        return Advertisement.IsReady(placement);
    }
    public void ShowAd (string placement) {
        if (IsUnityAdsIsReady(placement)) {
            Advertisement.Show(placement, new ShowOptions { resultCallback = HandleRewardedResult });
        }
    }
    public bool IsInterstitialIsReady () {
        // All three conditions must hold; the RemoveAds key blocks interstitials whatever its
        // value.
        return GameController.showInter && !PlayerPrefs.HasKey("RemoveAds") && IsUnityAdsIsReady(placementInterstitial);
    }
    public void ShowInterstitial () {
        // Cleared first, so no second interstitial is ready until GameController.showInter is set
        // again.
        GameController.showInter = false;
        Advertisement.Show(placementInterstitial, new ShowOptions { resultCallback = HandleInterstitialClose });
    }
    void HandleRewardedResult (ShowResult result) {
        if (result == ShowResult.Finished) {
            Purchaser.AddHint(1);
        }
    }
    void HandleInterstitialClose (ShowResult result) {
        if (actionAfterCloseIntertitial == ActionAfterCloseInterstitial.OpenStage) {
            actionAfterCloseIntertitial = ActionAfterCloseInterstitial.None;
            if (GameController.main) {
                GameController.main.NextStage();
            }
        }
    }
}
