/*
 * Holds the UI button handlers. Every scene change goes through the fade component, which ignores
 * further requests once a fade has begun.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class buttonController : MonoBehaviour {

    public GameObject mainButtons;
    public Image vibrationsIcon;

    private fade f;

	void Start () {
        f = Camera.main.GetComponent<fade>();
    }

    public void _buttonPlay () {
        mainButtons.GetComponent<Animator>().SetBool("play", true);
    }

    public void _buttonMenu () {
        f.startFade("menu");
    }

    public void _buttonStartClassic () {
        f.startFade("classic");
    }

    public void _buttonStartFast () {
        f.startFade("fast");
    }

    /// <summary>
    /// The flag is saved before the reload, so the reloaded menu reads removeAds as 1 and hides the
    /// ads button. Later presses do nothing.
    /// </summary>
    public void _buttonRemoveAds () {

        if (PlayerPrefs.GetInt("removeAds") != 1) {
            Camera.main.GetComponent<AdMob>().destroyBanner();
            PlayerPrefs.SetInt("removeAds", 1);
            SceneManager.LoadScene("menu");
        }
    }

    public void _buttonAchievemnets () {
        Social.ShowAchievementsUI();
    }
 
    public void _buttonLaderboards () {
       Social.ShowLeaderboardUI();
    }

    public void _buttonVibrations () {
        // Toggles between 0 and 1. An unset key reads as 0, so the first press disables vibrations
        // and dims the icon to alpha 70.
        PlayerPrefs.SetInt("disableVibrations", PlayerPrefs.GetInt("disableVibrations") == 1 ? 0 : 1);
        vibrationsIcon.color = new Color32(255, 255, 255, (byte)(PlayerPrefs.GetInt("disableVibrations") == 1 ? 70 : 255));
    }

    public void _buttonRate () {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.brarevia.onecircle");
    }

    /// <summary>
    /// 0 restarts classic and 1 restarts fast; any other value does nothing.
    /// </summary>
    public void _buttonRestart (int mode) {
        if (mode == 0) {
            f.startFade("classic");
        }

        if (mode == 1) {
            f.startFade("fast");
        }
    }
}
