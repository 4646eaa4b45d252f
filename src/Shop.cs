/*
 * Runs the shop panel: every button routes through Controller or Ads after a sound, and a
 * coroutine keeps two labels current. The coroutine re-reads the saved "Hint" count every 0.75
 * seconds and switches the free-hint label between "Free Hint" and a dot animation, depending on
 * whether the rewarded ad is ready. The panel closes by destroying its own game object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
    public  Text    txtInfoFree;
    public  Text    txtNumberHint;
    bool checkFirst = false;
    void Start () {
        StartCoroutine(LoadingEffect());
    }
    /// <summary>
    /// Each handler does nothing while ShopSlider.onMove is true, so releasing a finger after
    /// dragging the shop list does not count as a click.
    /// </summary>
    public void RemoveAdsButton () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Controller.main.RemoveAds();
        }
    }
    public void OnBackButton () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Escape();
        }
    }
    public void FreeHint () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Ads.main.ShowAd("rewardedVideo");
        }
    }
    public void Buy12Hint () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Controller.main.Buy12Hint();
        }
    }
    public void Buy30Hint () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Controller.main.Buy30Hint();
        }
    }
    public void Buy50Hint () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Controller.main.Buy50Hint();
        }
    }
    public void Buy200Hint () {
        if (!ShopSlider.onMove) {
            Controller.main.SoundButton();
            Controller.main.Buy200Hint();
        }
    }
    private void Escape () {
        Controller.main.SoundButton();
        Destroy(gameObject);
    }
    public void UpdateHintInfo () {
        txtNumberHint.text = PlayerPrefs.GetInt("Hint").ToString();
    }
    /// <summary>
    /// The loop runs until this component is destroyed. While no ad is ready, the label cycles
    /// "Loading", "Loading.", "Loading..", "Loading..." and back, one step per tick. checkFirst
    /// starts false, so "Free Hint" is only written after at least one not-ready tick.
    /// </summary>
    IEnumerator LoadingEffect () {
        while (this) {
            if (Ads.main.IsUnityAdsIsReady("rewardedVideo")) {
                if (checkFirst) {
                    checkFirst = false;
                    txtInfoFree.text = "Free Hint";
                }
            }
            else {
                checkFirst = true;
                switch (txtInfoFree.text) {
                    case "Free Hint": {
                        txtInfoFree.text = "Loading";
                        break;
                    }
                    case "Loading...": {
                        txtInfoFree.text = "Loading";
                        break;
                    }
                    default: {
                        txtInfoFree.text += ".";
                        break;
                    }
                }
            }
            txtNumberHint.text = PlayerPrefs.GetInt("Hint").ToString();
            yield return new WaitForSeconds(.75f);
        }
    }
}
