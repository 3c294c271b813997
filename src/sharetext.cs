/*
 * Hands a fixed plain-text message to whichever Android app handles ACTION_SEND, building the
 * Intent through Unity's Java bridge and starting it from the current Unity activity.
 */
using UnityEngine;

public class sharetext : MonoBehaviour {
    public void shareText()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        // The shared text is the hard-coded string passed as EXTRA_TEXT.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // These Java calls only resolve in an Android build.
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }
}
