/*
 * Maps the Escape key, which is the Android back button, to pausing during play and to returning
 * to the menu once the end menu is showing. Start copies endGameMenu and player from whichever
 * game controller the mode flag selects.
 */
using UnityEngine;

public class backButton : MonoBehaviour {

    public GameObject pauseMenu;

    public bool mode;

    private GameObject endGameMenu;
    private GameObject player;

    public GameObject tutorial;

    void Start () {
        if (mode) {
            endGameMenu = Camera.main.GetComponent<gameController>().endGameMenu;
            player = Camera.main.GetComponent<gameController>().player;
        } else {
            endGameMenu = Camera.main.GetComponent<gameControllerFast>().endGameMenu;
            player = Camera.main.GetComponent<gameControllerFast>().player;
        }
    }

    void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Escape does nothing while the tutorial is visible. Otherwise it flips pauseMenu and
            // freezes or restores the game through timeScale 0 or 1.
            if(!endGameMenu.activeSelf) {
                if (!tutorial.activeSelf) {
                    if (pauseMenu.activeSelf) {
                        pauseMenu.SetActive(false);
                        Time.timeScale = 1;
                    } else {
                        pauseMenu.SetActive(true);
                        Time.timeScale = 0;
                    }
                }
            } else {
                Camera.main.GetComponent<buttonController>()._buttonMenu();
            }
        }
    }

    public void disablePause () {
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// The collider is switched off so no collision can end the round during the fade. timeScale
    /// goes back to 1 because the fade waits in scaled time and would never load the menu while the
    /// game is paused.
    /// </summary>
    public void forceBackToMenu() {
        Camera.main.GetComponent<buttonController>()._buttonMenu();
        player.GetComponent<CircleCollider2D>().enabled = false;
        Time.timeScale = 1;
    }
}
