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

        activateGooglePlaySevices();
        SceneManager.LoadScene("menu");
    }

    private void activateGooglePlaySevices() {
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(success => { });
    }
}
