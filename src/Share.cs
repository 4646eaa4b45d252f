using System.Collections;
using UnityEngine;

public class Share : MonoBehaviour {
    string subject = "GodLine";
    string body = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    public void OnAndroidTextSharingClick () {
        Controller.main.SoundButton();
        StartCoroutine(ShareAndroidText());
    }
    IEnumerator ShareAndroidText () {
        yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        //Start android intent
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        //call setAction with argument as ACTION_SEND
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        //call setType with argument as "text/plain"
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        //put extra with argument Subject
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        //put the body of the string
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        //call createChooser method of activity class
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }
    public void OniOSTextSharingClick () {

    }
}
