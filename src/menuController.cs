/*
 * When the menu loads, this component hides the ads button and shifts the other buttons if
 * removeAds is 1. It also dims the vibration icon to alpha 70 when vibrations are disabled,
 * matching what buttonController sets when the buttons are pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuController : MonoBehaviour {

    public GameObject adsButton;
    public GameObject secondButtons;
    public Image vibrationsIcon;
	
	void Start () {
        if (PlayerPrefs.GetInt("removeAds") == 1) {
            changeSecondButtonsPos();
        }

        checkVibrations();
	}

    public void changeSecondButtonsPos() {
        adsButton.SetActive(false);
        secondButtons.transform.localPosition = new Vector2(-70, 0);
    }

    private void checkVibrations () {
        if (PlayerPrefs.GetInt("disableVibrations") == 1) {
            vibrationsIcon.color = new Color32(255, 255, 255, 70);
        } else {
            vibrationsIcon.color = new Color32(255, 255, 255, 255);
        }
    }
}
