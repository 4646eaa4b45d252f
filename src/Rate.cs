/*
 * Rating panel. Each StarN handler lights the first N star images white, dims the rest to
 * Controller.main.colorDark, stores N and enables the rate button. RateButton sends ratings above
 * 3 to the app listing URL and ratings of 3 or fewer to an Android email feedback chooser. Both
 * paths then set isDisable on a PopupRate on the same GameObject, so that component must exist
 * there, and its exit destroys the parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour {
    public  Button      RateBtn;
    public  Text        starTxt;
    public  Image       star1;
    public  Image       star2;
    public  Image       star3;
    public  Image       star4;
    public  Image       star5;
    /// <summary>
    /// Zero means no rating chosen yet, which is why the rate button stays disabled until a StarN
    /// handler runs.
    /// </summary>
    private byte        star = 0;
    /// <summary>
    /// Held as an array because the Android EXTRA_EMAIL extra takes a list of recipients.
    /// </summary>
    private string[]    sentToEmail = { "feedback@studio.example" };
    /// <summary>
    /// Every star starts dim and rating is blocked until a star is picked.
    /// </summary>
    private void Start () {
        star1.color = Controller.main.colorDark;
        star2.color = Controller.main.colorDark;
        star3.color = Controller.main.colorDark;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        RateBtn.interactable = false;
    }
    private void Update () {
        
    }
    /// <summary>
    /// Star1 through Star5 share one pattern: for example, Star3 lights stars 1 to 3, dims 4 and 5
    /// and stores 3.
    /// </summary>
    public void Star1 () {
        starTxt.text = "1 Star";
        star1.color = Color.white;
        star2.color = Controller.main.colorDark;
        star3.color = Controller.main.colorDark;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        star = 1;
        RateBtn.interactable = true;
    }
    public void Star2 () {
        starTxt.text = "2 Star";
        star1.color = Color.white;
        star2.color = Color.white;
        star3.color = Controller.main.colorDark;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        star = 2;
        RateBtn.interactable = true;
    }
    public void Star3 () {
        starTxt.text = "3 Star";
        star1.color = Color.white;
        star2.color = Color.white;
        star3.color = Color.white;
        star4.color = Controller.main.colorDark;
        star5.color = Controller.main.colorDark;
        star = 3;
        RateBtn.interactable = true;
    }
    public void Star4 () {
        starTxt.text = "4 Star";
        star1.color = Color.white;
        star2.color = Color.white;
        star3.color = Color.white;
        star4.color = Color.white;
        star5.color = Controller.main.colorDark;
        star = 4;
        RateBtn.interactable = true;
    }
    public void Star5 () {
        star1.color = Color.white;
        star2.color = Color.white;
        star3.color = Color.white;
        star4.color = Color.white;
        star5.color = Color.white;
        starTxt.text = "5 Star";
        star = 5;
        RateBtn.interactable = true;
    }
    public void RateButton () {
        // Ratings of 4 or 5 take this branch, and 1 to 3 go to feedback.
        if (star > 3) {
            // Writes the "Rate" key to PlayerPrefs before leaving the app.
            PlayerPrefs.SetString("Rate", string.Empty);
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
            // Starts the popup's exit right away, so the panel closes while the link opens.
            GetComponent<PopupRate>().isDisable = true;
        }
        else {
            // Runs as a coroutine so it can wait for the end of the frame before calling into
            // Android.
            StartCoroutine(FeedBack());
        }
    }
    private IEnumerator FeedBack () {
        yield return new WaitForEndOfFrame();
        // Builds an ACTION_SEND intent. The message/rfc822 type narrows the chooser to mail apps,
        // and the extras fill in subject, empty body and recipients.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        //Start android intent
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        //call setAction with argument as ACTION_SEND
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        //call setType with argument as "message/rfc822"
        intentObject.Call<AndroidJavaObject>("setType", "message/rfc822");
        //put extra with argument Subject
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Feedback to rolling in the dark");
        //put the body of the string
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Empty);
        //put the mail ids
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_EMAIL"), sentToEmail);
        // The current activity from the UnityPlayer class is what starts the chooser, so this
        // works only on Android.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        //call createChooser method of activity class
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Please give us feedback via Gmail to improve this game. Thank you for your support!");
        // A chooser lets the user pick the mail app.
        currentActivity.Call("startActivity", jChooser);
        // Closes the popup as soon as the chooser launches, without waiting for the user to send.
        GetComponent<PopupRate>().isDisable = true;
    }
}
