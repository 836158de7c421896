/*
 * Runs the fast mode. It spawns falling block rows in waves, colours them at random, scores each
 * row whose colour matches the player's and ends the round on the first mismatch. Start either
 * shows the tutorial or starts the first wave after a delay. startCount chains itself to spawn the
 * rest of a wave. After ten matches, speedUp raises the speed, shortens the spawn delay and starts
 * the next wave after a break. blockList holds spawned rows whose colour is not yet shown;
 * revealing its front row tells the player which colour to match next. endGame records stats,
 * achievements, the leaderboard score and the best score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class gameControllerFast : MonoBehaviour {

    public GameObject player;

    private playerControllerFast p;

    public GameObject blockGroup;
    public GameObject endGameMenu;
    private int score = 0;
    public Text scoreText;
    /// <summary>
    /// countBlocks counts rows spawned by startCount in the current wave and destroyBlocks counts
    /// matches in the wave. speedUp resets both.
    /// </summary>
    private int countBlocks = 0;
    private int destroyBlocks = 0;
    public Text endScoreText;
    public Text hiScoreText;
    public List<GameObject> blockList = new List<GameObject>();
    /// <summary>
    /// Speed starts at 2.5 units per second and the spawn delay at 1.1 seconds; speedUp sets the
    /// limits for both.
    /// </summary>
    private float globalSpeed = 2.5f;
    private float globalDelay = 1.1f;

    private int lastColor = 0;
    public Text scoreSend;

    public GameObject tutorial;
    public GameObject adsButton;
    public GameObject secondButtons;
    public Sprite FilledBlock;

    void Start () {
        p = player.GetComponent<playerControllerFast>();
        Camera.main.GetComponent<AdMob>().RequestInterstitial();
        // An unset key reads 0, so the first fast game shows the tutorial; closeTutorial sets the
        // key to 1.
        if (PlayerPrefs.GetInt("tutorialFast") == 0) {
            showTutorial();
        } else {
            StartCoroutine(firstDelay(2f, 1f));
        }

        if (PlayerPrefs.GetInt("removeAds") == 1) {
            changeSecondButtonsPos();
        }
    }

    public void closeTutorial () {
        PlayerPrefs.SetInt("tutorialFast", 1);
        // The first wave starts only if the pause menu is closed at this moment. Otherwise the
        // tutorial just hides.
        if (!Camera.main.GetComponent<backButton>().pauseMenu.activeSelf) {
            StartCoroutine(firstDelay(2f, 1f));
            tutorial.SetActive(false);
        } else {
            tutorial.SetActive(false);
        }
        
        Camera.main.GetComponent<AdMob>().requestBanner();
    }

    public void showTutorial () {
        Camera.main.GetComponent<AdMob>().destroyBanner();
        tutorial.SetActive(true);
    }

    private IEnumerator firstDelay(float delay, float waitTime) {
        yield return new WaitForSeconds(delay);

        scoreText.fontSize = 300;
        scoreText.text = "GO";

        createBlock();
        // The wave's first row is revealed as soon as it is spawned, because createBlock has just
        // made it blockList[0].
        changeFirstBlockValue();
        StartCoroutine(startCount(globalDelay));

        yield return new WaitForSeconds(waitTime);

        scoreText.text = score.ToString();
    }

    private IEnumerator startCount (float waitTime) {
        yield return new WaitForSeconds(waitTime);
        countBlocks++;

        // Each wave spawns 10 rows: one directly, then one for each countBlocks value from 1 to 9.
        // At 10 the chain stops.
        if (countBlocks < 10) {
            createBlock();
            StartCoroutine(startCount(globalDelay));
        }
    }

    private IEnumerator breakTime (float waitTime) {
        yield return new WaitForSeconds(waitTime);

        createBlock();
        changeFirstBlockValue();
        StartCoroutine(startCount(globalDelay));
        scoreText.text = score.ToString();
        scoreText.fontSize = 300;
    }
 
    private void createBlock () {
        GameObject newBlock = Instantiate(blockGroup, new Vector2(0, 6), Quaternion.identity);
        newBlock.GetComponent<blockController>().speed = globalSpeed;
        blockList.Add(newBlock);
        
        randomColorBlocks(newBlock);
    }

    private void randomColorBlocks (GameObject g) {
        blockController c = g.GetComponent<blockController>();

        // A repeat of the previous colour is rerolled with 3 in 4 odds on each pass. A repeat
        // therefore survives with probability r = 1/4 + (3/4)(1/3)r, so r = 1/3, and the overall
        // repeat chance is 1/3 × 1/3 = 1/9 instead of 1/3. lastColor starts at 0, so blue gets
        // this treatment on the first row.
        int value = Random.Range(0, 3);

        while (value == lastColor) {
            if (Random.Range(0, 4) != 0) {
                value = Random.Range(0, 3);
            } else {
                break;
            }
        }

        lastColor = value;

        // Only the first block of the row gets a value and a tag. collisionResult compares that
        // tag with the player's id.
        c.blocksValue[0] = value;
        if (value == 0) {
            c.blocksArray[0].tag = "blue";
        }
        if (value == 1) {
            c.blocksArray[0].tag = "yellow";
        }
        if (value == 2) {
            c.blocksArray[0].tag = "red";
        }
    }

    private void changeFirstBlockValue () {
        GameObject nextBlock = blockList[0];
        blockController c = nextBlock.GetComponent<blockController>();

        int value = c.blocksValue[0];

        // Revealing a row swaps in the FilledBlock sprite and applies the same tint the player
        // uses for that colour.
        c.blocksArray[0].GetComponent<SpriteRenderer>().sprite = FilledBlock;

        if (value == 0) {
            c.blocksArray[0].GetComponent<SpriteRenderer>().color = new Color32(81, 195, 198, 255);
        }
        if (value == 1) {
            c.blocksArray[0].GetComponent<SpriteRenderer>().color = new Color32(241, 201, 141, 255);
        }
        if (value == 2) {
            c.blocksArray[0].GetComponent<SpriteRenderer>().color = new Color32(211, 77, 97, 255);
        }

        // After the removal, blockList[0] is the next unrevealed row. The list must be non-empty
        // when this runs, or the index throws.
        blockList.RemoveAt(0);
    }

    /// <summary>
    /// Returns true on a colour match so the player destroys the touched block. A mismatch ends the
    /// game and returns false.
    /// </summary>
    public bool collisionResult(string playerID, string collID, GameObject coll) {
        if (playerID == collID) {
            destroyBlocks++;
            coll.gameObject.GetComponentInParent<blockController>().disableCollision();
            addScore();

            // By the tenth match all ten rows have been revealed, one at spawn and one after each
            // of the first nine matches. The list is then empty, so speedUp starts a new wave
            // instead of revealing.
            if (destroyBlocks < 10) {
                changeFirstBlockValue();
            } else {
                speedUp();
            }

            return true;
        } else {
            endGame(coll);
            return false;
        }
    }

    private void addScore () {
        score++;
        scoreText.text = score.ToString();
    }

    private void endGame (GameObject last) {
        addGameProgress(score);
        checkAchievements(score);
        sendScore(score);

        // The counter goes 0 to 1 to 2, and at 2 the interstitial shows and the counter resets, so
        // the ad appears on every third end of game.
        if (PlayerPrefs.GetInt("interstitialCount") > 1) {
            Camera.main.GetComponent<AdMob>().showInterstitial();
            PlayerPrefs.SetInt("interstitialCount", 0);
        } else {
            PlayerPrefs.SetInt("interstitialCount", PlayerPrefs.GetInt("interstitialCount") + 1);
        }

        endScoreText.text = score.ToString();
        scoreSend.text = score.ToString();

		if (PlayerPrefs.GetInt("bestScoreFast") < score) {
            PlayerPrefs.SetInt("bestScoreFast", score);
		}

        hiScoreText.text = "HIGH SCORE: " + PlayerPrefs.GetInt("bestScoreFast");

        endGameMenu.SetActive(true);
        // Only rows still in blockList and the row that was hit are halted. Revealed rows that
        // have left the list keep their speed.
        Destroy(player);

        foreach (GameObject child in blockList) {
            child.GetComponent<blockController>().speed = 0f;
        }

        last.GetComponentInParent<blockController>().speed = 0f;

        // Stops pending spawns and breaks, so no new rows appear behind the end menu.
        this.StopAllCoroutines();
    }

    private void speedUp () {
        scoreText.fontSize = 150;
        // The check runs before the increment, so the wave that first lifts the speed to 10 still
        // shows SPEED UP. Starting at 2.5 with steps of 0.5, that takes 15 waves, and later waves
        // show RELAX. The delay drops by 0.1 per wave while it is above 0.7 and is then set to
        // 0.5.
        if (globalSpeed == 10f) {
            scoreText.text = "RELAX";
        } else {
            scoreText.text = "SPEED UP";
        }

        if (globalSpeed < 10f) {
            globalSpeed += 0.5f;
        } else {
            globalSpeed = 10f;
        }

        if (globalDelay > 0.7f) {
            globalDelay -= 0.1f;
        } else {
            globalDelay = 0.5f;
        }

        destroyBlocks = 0;
        countBlocks = 0;
        StartCoroutine(breakTime(1f));
    }

    private void sendScore (int score) {

        if (Social.localUser.authenticated) {
            // The callback ignores whether the report succeeded.
            Social.ReportScore(score, "LEADERBOARD_ID_FAST", success => { });
        }

    }

    private void addGameProgress (int score) {
        PlayerPrefs.SetInt("iloscGier", PlayerPrefs.GetInt("iloscGier") + 1);
        // Counts rounds that ended with zero points, for the zero-points achievement.
        if (score == 0) PlayerPrefs.SetInt("0pointsCount", PlayerPrefs.GetInt("0pointsCount") + 1);
    }

    private void checkAchievements(int score) {

        if (Social.localUser.authenticated) {
            // Each threshold reached reports 100 percent, and every reached threshold is reported
            // again on each end of game.
            if (score >= 10) Social.ReportProgress("ACHIEVEMENT_ID_SCORE_10", 100.0, success => { });
			if (score >= 25) Social.ReportProgress("ACHIEVEMENT_ID_SCORE_25", 100.0, success => { });
			if (score >= 50) Social.ReportProgress("ACHIEVEMENT_ID_SCORE_50", 100.0, success => { }); 
			if (score >= 100) Social.ReportProgress("ACHIEVEMENT_ID_SCORE_100", 100.0, success => { });
			if (score >= 200) Social.ReportProgress("ACHIEVEMENT_ID_SCORE_200", 100.0, success => { });

			if (PlayerPrefs.GetInt ("iloscGier") > 0) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_1", 100.0, success => { });
			if (PlayerPrefs.GetInt ("iloscGier") >= 5) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_5", 100.0, success => { });
			if (PlayerPrefs.GetInt ("iloscGier") >= 10) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_10", 100.0, success => {});
			if (PlayerPrefs.GetInt ("iloscGier") >= 25) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_25", 100.0, success => {});
			if (PlayerPrefs.GetInt ("iloscGier") >= 50) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_50", 100.0, success => {});
			if (PlayerPrefs.GetInt ("iloscGier") >= 100) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_100", 100.0, success => {});
			if (PlayerPrefs.GetInt ("iloscGier") >= 250) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_250", 100.0, success => {});
			if (PlayerPrefs.GetInt ("iloscGier") >= 500) Social.ReportProgress ("ACHIEVEMENT_ID_GAMES_500", 100.0, success => {});

			if (PlayerPrefs.GetInt ("0pointsCount") >= 10) Social.ReportProgress ("ACHIEVEMENT_ID_ZERO_POINTS_10", 100.0, success => {});
        }
    }

    /// <summary>
    /// Hides the ads button and moves the remaining buttons to x -70.
    /// </summary>
    public void changeSecondButtonsPos() {
        adsButton.SetActive(false);
        secondButtons.transform.localPosition = new Vector2(-70, 0);
    }

    public int getScore () {
        return score;
    }
}
