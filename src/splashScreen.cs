/*
 * Creates a persistent object carrying BannerWrapper, activates Play Games and starts sign-in with
 * its result ignored. It then loads the menu without waiting for sign-in to finish.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class splashScreen : MonoBehaviour
{
    void Start() {
        GameObject obj = new GameObject("adMob");
        obj.AddComponent<BannerWrapper>();
        DontDestroyOnLoad(obj);

        activateGooglePlayServices();
        SceneManager.LoadScene("menu");
    }

    private void activateGooglePlayServices() {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(success => { });
    }
}
