/*
 * Captures the current screen as a PNG, writes it to the app's persistent data folder and, on a
 * device, hands it to an Android send intent along with a score message. ButtonShare swaps the end
 * menu for the share menu, hides the banner and starts the ShareScreenshot coroutine unless a
 * capture is already in progress. The coroutine reverses those UI changes when it finishes. The
 * mode flag picks which game controller supplies the score.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ShareImageCanvas : MonoBehaviour
{
    /// <summary>
    /// Set just before the frame wait and cleared after the intent is sent; while it is true,
    /// ButtonShare toggles the menus but starts no second coroutine.
    /// </summary>
    private bool isProcessing;
    public GameObject endMenu;
    public GameObject shareMenu;

    public bool mode;

    public void ButtonShare()
    {
        endMenu.SetActive(false);
        shareMenu.SetActive(true);
        Camera.main.GetComponent<AdMob>().hideBanner();
        if (!isProcessing)
        {
            StartCoroutine(ShareScreenshot());
        }
    }

    public IEnumerator ShareScreenshot()
    {
        int score = 0;

        if (mode) {
            score = Camera.main.GetComponent<gameController>().getScore();
        } else {
            score = Camera.main.GetComponent<gameControllerFast>().getScore();
        }

        string mensaje = "I scored " + score + " in #onecircle https://play.google.com/store/apps/details?id=com.brarevia.onecircle";


        isProcessing = true;
        yield return new WaitForEndOfFrame();

        //Create a Texture of the screen and save it
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        // This runs after the frame has finished rendering, so the capture holds whatever was
        // active at that point, including the share menu that ButtonShare just enabled.
        screenTexture.ReadPixels(rect, 0, 0);
        screenTexture.Apply();
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        // The name has one-second resolution, so two shares within the same second produce the
        // same path and the second write overwrites the first.
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);


        //Executes when the app isn't in editor - this is for android plugin
        if (!Application.isEditor)
        {
            // The intent relies on the Android player classes, so in the editor the coroutine only
            // writes the PNG.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            //Android 7 and later refuse a file:// URI in an intent: the file goes through the app's FileProvider (Plugins/Android)
            AndroidJavaClass fileProviderClass = new AndroidJavaClass("androidx.core.content.FileProvider");
            AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", destination);
            // The authority is the application identifier plus ".fileprovider"; it must match a
            // provider declared in the Android manifest, or getUriForFile throws.
            AndroidJavaObject uriObject = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", fileObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("addFlags", 1); //FLAG_GRANT_READ_URI_PERMISSION
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), mensaje);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
            // setType replaces the earlier text/plain type, so the intent goes out as image/png
            // and the message still travels in EXTRA_TEXT.
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            currentActivity.Call("startActivity", intentObject);
        }

        isProcessing = false;

        endMenu.SetActive(true);
        shareMenu.SetActive(false);
        Camera.main.GetComponent<AdMob>().showBanner();
    }
}
