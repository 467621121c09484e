/*
 * Drives the balloon. Each new press flips its horizontal direction, and every frame it slides at
 * ballonSpeed units per second. The first press sets firstTouch, which GameController and the
 * scrolling scripts read to start obstacles. It also holds the color string that pickups write and
 * gates read, and it gives the balloon gravity once the game is over.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // Ballon speed var
    public float ballonSpeed;
    public GameObject wind;

    private GameController gameController;

    // Movement variables
    private int movementCounter;
    /// <summary>
    /// Starts as "None" and alternates between "Right" and "Left" after that. The same string also
    /// forms the animation state name.
    /// </summary>
    private string currentMovement = "None";

    // Color variables
    private string currentBalloonColor = "defaultColor";

    /// <summary>
    /// Set on the first accepted press and never cleared.
    /// </summary>
    private bool firstTouch;
    /// <summary>
    /// Makes the game-over gravity change run one time.
    /// </summary>
    private int gameOverCounter;

    private void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    private void Update()
    {
        DetectMovement();
        DetermineMovement();

        if (gameController.GetGameOver() == true && gameOverCounter == 0)
        {
            // The balloon starts to fall under gravity, while DetermineMovement stops its sideways
            // slide.
            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            gameOverCounter++;
        }
    }

    private void DetectMovement()
    {
        // touchCount stays above zero for as long as a finger is down, while GetMouseButtonDown is
        // true only on the frame of a click.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0) == true)
        {
            if (gameController.GetQuitButtonIsPressed() == false)
            {
                // movementCounter is zero only after a frame without input, so a held touch flips
                // direction once. Example: None, press gives Right, release, press again gives
                // Left.
                if (movementCounter == 0)
                {
                    firstTouch = true;
                    if (currentMovement == "None")
                    {
                        currentMovement = "Right";
                    }
                    else if (currentMovement == "Right")
                    {
                        currentMovement = "Left";
                    }
                    else if (currentMovement == "Left")
                    {
                        currentMovement = "Right";
                    }
                    // After game over, presses still flip the direction but play no animation and
                    // spawn no wind.
                    if (gameController.GetGameOver() == false)
                    {
                        // Plays "Balloon Right Animation" or "Balloon Left Animation" from time 0,
                        // so repeated presses restart it.
                        this.gameObject.GetComponent<Animator>().Play("Balloon " + currentMovement + " Animation", -1, 0f);
                        Instantiate(wind, wind.gameObject.transform.position, Quaternion.identity);
                    }
                    movementCounter++;
                }
            }
            else if (Input.touchCount == 0 || Input.GetMouseButtonDown(0) == false)
            {
                // While the quit screen is up, the counter is cleared on most input frames, so the
                // press after quit closes is accepted.
                movementCounter = 0;
            }
        }
        else if (Input.touchCount == 0 || Input.GetMouseButtonDown(0) == false)
        {
            // With no touch and no new click, the next press is accepted again.
            movementCounter = 0;
        }
    }

    /// <summary>
    /// Each frame x changes by ballonSpeed * deltaTime. Example: speed 4 at 60 fps is about 0.067
    /// units. There is no motion before the first press, after game over or during quit.
    /// </summary>
    private void DetermineMovement()
    {
        if (currentMovement == "Right")
        {
            if (gameController.GetGameOver() == false && gameController.GetQuitButtonIsPressed() == false)
            {
                this.gameObject.transform.position = new Vector2(this.gameObject.transform.position.x + (ballonSpeed * Time.deltaTime), this.gameObject.transform.position.y);
            }
        }
        else if (currentMovement == "Left")
        {
            if (gameController.GetGameOver() == false && gameController.GetQuitButtonIsPressed() == false)
            {
                this.gameObject.transform.position = new Vector2(this.gameObject.transform.position.x - (ballonSpeed * Time.deltaTime), this.gameObject.transform.position.y);
            }
        }
    }

    // The first move of the player
    public bool GetFirstTouch()
    {
        return firstTouch;
    }

    // Sets the balloons color
    public void SetCurrentColor(string colorValue)
    {
        // The gates compare this value with defaultColor, redColor, greenColor and blueColor.
        currentBalloonColor = colorValue;
    }

    // Returns the balloon's colors
    public string GetCurrentColor()
    {
        return currentBalloonColor;
    }
}
