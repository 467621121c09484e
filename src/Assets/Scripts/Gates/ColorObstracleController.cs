/*
 * Gate that scores or ends the game when an object named Balloon enters it. It compares this
 * object's exact name with the balloon's color string from PlayerController. A default-colored
 * balloon scores at any of the three named gates, and a colored balloon scores only at the gate of
 * its own color. Any other pairing calls SetGameOver, including a gate with some other name.
 */
using UnityEngine;

public class ColorObstracleController : MonoBehaviour
{
    public Sprite ballonDefault;
    public Sprite redSprite;
    public Sprite greenSprite;
    public Sprite blueSprite;
    /// <summary>
    /// Indexed by gate: 0 for Red Gate, 1 for Green Gate, 2 for Blue Gate.
    /// </summary>
    public GameObject[] signs;

    private string currentBalloonColor;
    private GameController gameController;

    private void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Balloon")
        {
            currentBalloonColor = collision.gameObject.GetComponent<PlayerController>().GetCurrentColor();
            if (this.gameObject.name == "Red Gate" && currentBalloonColor == "defaultColor")
            {
                // IncrementPoints plays the coin sound, adds one and updates the score text.
                gameController.IncrementPoints();
                Instantiate(signs[0], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (this.gameObject.name == "Green Gate" && currentBalloonColor == "defaultColor")
            {
                gameController.IncrementPoints();
                Instantiate(signs[1], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (this.gameObject.name == "Blue Gate" && currentBalloonColor == "defaultColor")
            {
                gameController.IncrementPoints();
                Instantiate(signs[2], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (this.gameObject.name == "Red Gate" && currentBalloonColor == "redColor")
            {
                gameController.IncrementPoints();
                Instantiate(signs[0], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (this.gameObject.name == "Green Gate" && currentBalloonColor == "greenColor")
            {
                gameController.IncrementPoints();
                Instantiate(signs[1], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (this.gameObject.name == "Blue Gate" && currentBalloonColor == "blueColor")
            {
                gameController.IncrementPoints();
                Instantiate(signs[2], collision.gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                gameController.SetGameOver();
            }
            // Runs after a score and after a loss alike, so the gate is removed at the end of this
            // frame either way.
            Destroy(this.gameObject);
        }
    }
}
