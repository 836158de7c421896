/*
 * Runs a colour-matching round. Rows of three blocks fall from above, and each row holds one block
 * tagged blue, one yellow and one red, in random order. The player passes through a block whose
 * tag must equal its own colour id. Rows wait unrevealed in blockList, and changeFirstBlockValue
 * paints the oldest row and drops it from the list. Waves are ten rows long: firstDelay starts the
 * first, and each tenth match calls speedUp, which starts the next wave through breakTime. A
 * mismatch ends the game, records progress and may show an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
public class gameController : MonoBehaviour
{
    public GameObject player;
    playerController p;

    public GameObject blockGroup;

    public GameObject endGameMenu;

    public Sprite FilledBlock;

    public List<GameObject> blockList = new List<GameObject>();
    int score = 0;
    public Text scoreText;
    /// <summary>
    /// countBlocks counts spawn ticks in the current wave and destroyBlocks counts matches in it.
    /// Both go up to 10 and are reset by speedUp.
    /// </summary>
    int countBlocks = 0, destroyBlocks = 0;
    public Text endScoreText, hiScoreText, scoreSend;

    float globalSpeed = 2.5f, globalDelay = 1.1f;

    public GameObject tutorial;
    public GameObject adsButton;
    public GameObject secondButtons;


    public void Start()
    {
        p = player.GetComponent<playerController>();

        Camera.main.GetComponent<AdMob>().RequestInterstitial();

        // On a first run (flag 0) the tutorial is shown instead, and no wave starts until
        // closeTutorial.
        if (PlayerPrefs.GetInt("tutorialClassic") == 0) {
            showTutorial();
        }
        else
        {
            StartCoroutine(firstDelay(2f, 1f));
        }


        if(PlayerPrefs.GetInt("removeAds") == 1)
        {
            changeSecondButtonsPos();
        }


    }

    public void closeTutorial()
    {
        PlayerPrefs.SetInt("tutorialClassic", 1);
        // The first wave starts only if the pause menu is closed; otherwise the tutorial is just
        // hidden. The banner that showTutorial destroyed is rebuilt either way.
        if (Camera.main.GetComponent<backButton>().pauseMenu.activeSelf == false)
        {
            StartCoroutine(firstDelay(2f, 1f));
            tutorial.SetActive(false);
        }
        else
        {
            tutorial.SetActive(false);
        }
        Camera.main.GetComponent<AdMob>().requestBanner();
    }

    public void showTutorial()
    {
        Camera.main.GetComponent<AdMob>().destroyBanner();
        tutorial.SetActive(true);
    }


    IEnumerator firstDelay(float delay, float waitTime)
    {
        yield return new WaitForSeconds(delay);
        // Spawns the first row and reveals it at once, then starts spawning the rest of the wave.
        // After waitTime, "GO" gives way to the score.
        scoreText.fontSize = 300;
        scoreText.text = "GO";
        createBlock();
        changeFirstBlockValue();
        StartCoroutine(startCount(globalDelay));

        yield return new WaitForSeconds(waitTime);
        
        scoreText.text = score.ToString();
    }

    IEnumerator startCount(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Together with the row made by firstDelay or breakTime, ticks 1 to 9 each spawn one more
        // row, so a wave has ten rows. Tick 10 spawns nothing and ends the chain.
        countBlocks++;
        if(countBlocks < 10)
        {
            createBlock();
            StartCoroutine(startCount(globalDelay));
        }
    }

    IEnumerator breakTime(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Starts the next wave the way firstDelay does, and restores the score text that speedUp
        // replaced.
        createBlock();

        changeFirstBlockValue();
        StartCoroutine(startCount(globalDelay));

        scoreText.text = score.ToString();
        scoreText.fontSize = 300;
    }

    void createBlock()
    {
        // Rows appear at y = 6 and keep the speed that was current when they spawned; speedUp
        // never touches rows already spawned.
        GameObject block = Instantiate(blockGroup, new Vector2(0, 6f), Quaternion.identity);
        block.GetComponent<blockController>().speed = globalSpeed;
        blockList.Add(block);
        randomColorBlocks(block);
    }

    void randomColorBlocks(GameObject g)
    {
        // Values are drawn without replacement, so the three blocks always differ. For example,
        // index 2 of {0,1,2} gives 2, then index 0 of {0,1} gives 0, and the last block gets 1.
        // The values 0, 1 and 2 map to the tags blue, yellow and red.
        List<int> possibleValues = new List<int>() { 0, 1, 2};

        blockController row = g.GetComponent<blockController>();
        for (int i = 0; i < 3; i++)
        {
            
            int randomValue = Random.Range(0, possibleValues.Count);
            row.blocksValue[i] = possibleValues[randomValue];

            if (possibleValues[randomValue] == 0)
            {
                row.blocksArray[i].tag = "blue";
            }
            if (possibleValues[randomValue] == 1)
            {
                row.blocksArray[i].tag = "yellow";
            }
            if (possibleValues[randomValue] == 2)
            {
                row.blocksArray[i].tag = "red";
            }

            possibleValues.RemoveAt(randomValue);

        }

    }

    /// <summary>
    /// Fills each block of the oldest unrevealed row with FilledBlock in the colour for its value,
    /// which is the same colour playerController uses for that tag. The row is then removed from
    /// blockList, so the next call reveals the next row.
    /// </summary>
    void changeFirstBlockValue()
    {
        GameObject firstBlock;
        firstBlock = blockList[0];
        blockController row = firstBlock.GetComponent<blockController>();

        for (int i = 0; i < 3; i++)
        {
            int value = row.blocksValue[i];

            row.blocksArray[i].GetComponent<SpriteRenderer>().sprite = FilledBlock;

            if (value == 0) {
                row.blocksArray[i].GetComponent<SpriteRenderer>().color = new Color32(81, 195, 198, 255);
            }
            if (value == 1)
            {
                row.blocksArray[i].GetComponent<SpriteRenderer>().color = new Color32(241, 201, 141, 255);
            }
            if (value == 2)
            {
                row.blocksArray[i].GetComponent<SpriteRenderer>().color = new Color32(211, 77, 97, 255);
            }


        }

        blockList.RemoveAt(0);

    }

    public bool collisionResult(string playerID, string collID, GameObject coll)
    {
        if (playerID == collID)
        {
            // A match counts toward the wave, re-rolls the player's colour, calls disableCollision
            // on the hit block's row and adds a point. Matches 1 to 9 reveal the next row; the
            // tenth calls speedUp instead.
            destroyBlocks++;

            p.changeColor();

            coll.gameObject.GetComponentInParent<blockController>().disableCollision();

            addScore();

            if (destroyBlocks < 10)
            {
                changeFirstBlockValue();
            }
            else
            {
                speedUp();
            }

            return true;


        }
        else
        {
            endGame(coll);

            return false;
        }
    }

    void addScore()
    {
        score++;
        scoreText.text = score.ToString();
    }

    void endGame(GameObject last)
    {
        addGameProgress(score);
        checkAchievements(score);
        sendScore(score);

        // The counter goes 0, 1, 2; on the third game over it is above 1, so an interstitial is
        // requested and the counter resets. AdMob still applies its removeAds and loaded checks.
        if (PlayerPrefs.GetInt("interstitialCount") > 1)
        {
            Camera.main.GetComponent<AdMob>().showInterstitial();
            PlayerPrefs.SetInt("interstitialCount", 0);
        }
        else
        {
            PlayerPrefs.SetInt("interstitialCount", PlayerPrefs.GetInt("interstitialCount") + 1);
        }

        endScoreText.text = score.ToString();
        scoreSend.text = score.ToString();

        if (PlayerPrefs.GetInt("najWynik") < score)
        {
            PlayerPrefs.SetInt("najWynik", score);
        }

        hiScoreText.text = "HIGH SCORE: " + PlayerPrefs.GetInt("najWynik");

        endGameMenu.SetActive(true);
        // Freezes the round: the player is removed, and unrevealed rows and the hit row stop.
        // StopAllCoroutines cancels any pending spawns.
        Destroy(player);

        foreach (GameObject g in blockList)
        {
            g.GetComponent<blockController>().speed = 0;
        }

        last.GetComponentInParent<blockController>().speed = 0;
        StopAllCoroutines();
    }

    void speedUp()
    {
        scoreText.fontSize = 150;

        if(globalSpeed == 10)
        {
            scoreText.text = "RELAX";
        }
        else
        {
            scoreText.text = "SPEED UP";
        }

        // Starting from 2.5 and adding 0.5 per wave, the fifteenth speedUp reaches 10, where speed
        // stays. That exact value is what makes "RELAX" show.
        if (globalSpeed < 10)
        {
            globalSpeed += 0.5f;
        }
        else
        {
            globalSpeed = 10;
        }

        // The delay drops by 0.1 per wave (1.1, 1.0, 0.9, ...) while it is above 0.7, then stays
        // fixed at 0.5.
        if (globalDelay > 0.7f)
        {
            globalDelay -= 0.1f;
        }
        else
        {
            globalDelay = 0.5f;
        }


        destroyBlocks = 0;
        countBlocks = 0;

        StartCoroutine(breakTime(1f));
    }

    void sendScore(int score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "YOUR_CLASSIC_LEADERBOARD_ID", (bool success) => { });
        }
    }


    void addGameProgress(int score)
    {
        // Counts games played and, separately, games that ended on zero points; checkAchievements
        // reads both.
        PlayerPrefs.SetInt("iloscGier", PlayerPrefs.GetInt("iloscGier") + 1);
        if (score == 0)
        {
            PlayerPrefs.SetInt("0pointsCount", PlayerPrefs.GetInt("0pointsCount") + 1);
        }

    }

    void checkAchievements(int score)
    {
        if (Social.localUser.authenticated)
        {
            // Every threshold reached is reported again at 100 percent on each game over. Score,
            // games played and zero-point games are checked independently.
            if (score >= 10)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_TRACK_DURING_ID", 100.0f, (bool success) => { });
            }
            if (score >= 25)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_RAINBOW_BREEZE_ID", 100.0f, (bool success) => { });
            }
            if (score >= 50)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_PERSPICACIOUS_ID", 100.0f, (bool success) => { });
            }
            if (score >= 100)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_VISION_MASTER_ID", 100.0f, (bool success) => { });
            }
            if (score >= 200)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FOR_EVER_ID", 100.0f, (bool success) => { });
            }

            if (PlayerPrefs.GetInt("iloscGier") > 0)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_TIME_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 5)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_INTERESTED_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 10)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_CRAZY_ABOUT_IT_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 25)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_THE_MREAD_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 50)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_CONSISTENT_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 100)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_SLAV_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 250)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_TRAINER_ID", 100.0f, (bool success) => { });
            }
            if (PlayerPrefs.GetInt("iloscGier") >= 500)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MASTER_ID", 100.0f, (bool success) => { });
            }

            if (PlayerPrefs.GetInt("0pointsCount") >= 10)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_UNDISCOVERED_TERRITORIES_ID", 100.0f, (bool success) => { });
            }

        }

    }

    public void changeSecondButtonsPos()
    {
        adsButton.SetActive(false);
        // Used when ads are removed: hides the ads button and moves the other buttons to local x =
        // -70.
        secondButtons.transform.localPosition = new Vector2(-70f, 0f);
    }


    public int getScore()
    {
        return score;
    }

}
