using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    // Sets all elements to invoke on the game
    public GameObject Player;
    public GameObject[] clods;
    public GameObject obstraclesType1;
    public GameObject[] obstraclesType2;
    public GameObject handStart;
    public GameObject gameOverAnimation;
    public Text points;
    public Text gameOverCurrentPoints;
    public Text gameOverBestPoints;

    // All the sounds
    public GameObject hitSound;
    public GameObject gameOverSound;
    public GameObject coinSound;
    public GameObject itemCatchSound;

    // Sets all the animations
    public GameObject fadeOutAnimation;
    public GameObject quitAnimation;
    public Text quitCounterDown;

    // Sets all the spesific variables for different purposes
    private bool gameOver;
    private int obstracleStartCounter;
    private int obstraclesType1Counter;
    private int gameOverCounter;
    private int temporaryObstracleCounterBorder;
    private int pointsValue;
    private bool quitButtonIsPressed;
    private int quitCounterDownValue = 3; // To reduce it to 2, 1 and 0 for the countdown

    private void Start()
    {
        quitCounterDown.text = "";
        StartCoroutine(MakeClouds());
    }

    private void Update()
    {
        // gameOverCounter keeps this block to one run per game over; it is raised at the end.
        if (gameOver == true && gameOverCounter == 0) // When the game is over
        {
            // Starts the game over sound
            StartCoroutine(GameOverSound());
            // Saves the highes points if the new point is higher then the older one
            if (PlayerPrefs.GetInt("bestScore") <= pointsValue)
            {
                PlayerPrefs.SetInt("bestScore", pointsValue);
            }
            // Assigns all the points to the game over board
            points.text = "";
            gameOverBestPoints.text = PlayerPrefs.GetInt("bestScore").ToString();
            gameOverCurrentPoints.text = pointsValue.ToString();
            gameOverAnimation.GetComponent<Animator>().SetInteger("State", 1);
            gameOverCounter++;
        }

        // Starts the obstracles if the ballon is touched for the first time
        if (Player.GetComponent<PlayerController>().GetFirstTouch() == true && obstracleStartCounter == 0)
        {
            handStart.SetActive(false);
            StartCoroutine(MakeObstracles());
            obstracleStartCounter++;
        }
    }

    // Cloud generator
    IEnumerator MakeClouds()
    {
        while (true)
        {
            // Makes the clouds if the game isnt over and the quit button isnt clicked
            if (gameOver == false && quitButtonIsPressed == false)
            {
                // Chooses a random cloud from 2 different cloud prefabs
                GameObject cloud = clods[Random.Range(0, clods.Length)];

                // Chooses a random size for the cloud
                float cloudSize = Random.Range(0.3f, 0.9f);
                // This scales the prefab itself; Instantiate copies that scale to the new cloud.
                cloud.transform.localScale = new Vector2(cloudSize, cloudSize);

                // Instantiates the cloud to a random spesified spot
                Instantiate(cloud, new Vector2(Random.Range(-3.5f, 3.6f), 7f), Quaternion.identity);
            }

            // The loop never exits on its own; spawning is skipped, not stopped, while over or
            // quitting.
            yield return new WaitForSeconds(Random.Range(0.6f, 1f));
        }
    }

    // Obstracle generator
    IEnumerator MakeObstracles()
    {
        float waitTime;
        while (true)
        {
            // Makes the obstracles if the game isnt over and the quit button isnt clicked
            if (gameOver == false && quitButtonIsPressed == false)
            {
                waitTime = 1.5f;
                // Controls to spawn the gates which is ofcourse rarer to generate
                if (obstraclesType1Counter == temporaryObstracleCounterBorder)
                {
                    Instantiate(obstraclesType1, new Vector2(Random.Range(-0.75f, 0.76f), 7f), Quaternion.identity);
                    // The counter is reset to 1, not 0, so the border counts the gate itself.
                    obstraclesType1Counter = 1; // Reset the counter to 1 after genarating the gate
                }
                // Spawns an obstracle
                else
                {
                    Instantiate(obstraclesType2[Random.Range(0, obstraclesType2.Length)], new Vector2(0f, 7f), Quaternion.identity);
                    obstraclesType1Counter++;
                }
            }
            else
            {
                // While over or quitting, the loop rechecks every 0.01 s so spawning resumes soon
                // after.
                waitTime = 0.01f;
            }

            yield return new WaitForSeconds(waitTime);
        }
    }

    // Sets the game over playing right after the hit sound playing
    IEnumerator GameOverSound()
    {
        // Plays the hit sound first
        Instantiate(hitSound, hitSound.transform.position, Quaternion.identity);

        // Waits a moment before the game over sound
        yield return new WaitForSeconds(0.35f);

        // Plays the game over sound
        Instantiate(gameOverSound, gameOverSound.transform.position, Quaternion.identity);
    }

    // Returns gameOver's value
    public bool GetGameOver()
    {
        return gameOver;
    }

    // Sets gameOver's value to true
    public void SetGameOver()
    {
        gameOver = true;
    }

    // Sets the border value for the counter to select a random gate generation time
    public void SetTemporaryObstracleCounterBorder(int temporaryValue)
    {
        // Sets the catch item animation and sound
        Instantiate(itemCatchSound, gameOverSound.transform.position, Quaternion.identity);

        // Sets the border, not below the counter so that the next gate still comes
        temporaryObstracleCounterBorder = Mathf.Max(temporaryValue, obstraclesType1Counter);
    }

    // Increments the point value and writes it on display
    public void IncrementPoints()
    {
        Instantiate(coinSound, coinSound.transform.position, Quaternion.identity);
        pointsValue++;
        points.text = pointsValue.ToString();
    }

    // Restarts the game
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // Quits the game
    public void RealQuit()
    {
        Application.Quit();
    }

    // Quit button
    public void QuitGame()
    {
        quitButtonIsPressed = true;
        quitAnimation.GetComponent<Animator>().SetInteger("State", 1);
        fadeOutAnimation.GetComponent<Animator>().SetInteger("State", 1);
        // Invoke runs on scaled time, so this must be called while timeScale is still nonzero; the
        // animations get 0.5 s.
        Invoke("PauseTheGame", 0.5f);
    }

    // Pauses the time after the first animation
    private void PauseTheGame()
    {
        // A zero timeScale stops deltaTime movement and every WaitForSeconds coroutine until it is
        // set back.
        Time.timeScale = 0f;
    }

    // The no button is clicked
    public void NoQuitGame()
    {
        // This must come before the coroutine starts, or its scaled WaitForSeconds would never
        // finish.
        Time.timeScale = 1f;
        quitAnimation.GetComponent<Animator>().SetInteger("State", 2);

        // Prevents crashing
        if (gameOver == true || Player.GetComponent<PlayerController>().GetFirstTouch() == false)
        {
            fadeOutAnimation.GetComponent<Animator>().SetInteger("State", 2);
        }

        StartCoroutine(DestroyAndFadeOut());
    }

    // Counts down to fade out
    IEnumerator DestroyAndFadeOut()
    {
        // There are four passes: 3, 2 and 1 show for a second each. On the last pass the text is
        // cleared in the same frame, so 0 never shows.
        for (int i = 3; i >= 0; i--)
        {
            float quitWaitForSeconds;
            // Prevents crahsing somehow
            if (gameOver == true || Player.GetComponent<PlayerController>().GetFirstTouch() == false)
            {
                quitCounterDown.text = "";
                quitWaitForSeconds = 0.01f;
            }
            else
            {
                quitCounterDown.text = quitCounterDownValue.ToString();
                quitWaitForSeconds = 1f;
            }
            // The value ends at 0 after three shown steps and is reset to 3 below.
            quitCounterDownValue--;
            if (i == 0)
            {
                quitCounterDown.text = "";
                quitCounterDownValue = 3;
                // Movement and spawning resume here, one wait before the coroutine ends.
                quitButtonIsPressed = false;

                // Prevents crashing
                if (gameOver == false || Player.GetComponent<PlayerController>().GetFirstTouch() == false)
                {
                    fadeOutAnimation.GetComponent<Animator>().SetInteger("State", 2);
                }
            }
            
            yield return new WaitForSeconds(quitWaitForSeconds);
        }
    }

    // Returns guitButtonIsPressed
    public bool GetQuitButtonIsPressed()
    {
        return quitButtonIsPressed;
    }
}
