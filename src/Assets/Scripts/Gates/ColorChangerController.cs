/*
 * Pickup that recolors the balloon at random when an object named Balloon enters it. It sets the
 * sprite on the object tagged BalloonDefault, stores a matching color string in PlayerController
 * for the gates to check, spawns a sign and removes itself. The tagged objects are looked up in
 * Awake, so they must exist before this is spawned.
 */
using UnityEngine;

public class ColorChangerController : MonoBehaviour
{
    public Sprite redSprite;
    public Sprite greenSprite;
    public Sprite blueSprite;
    /// <summary>
    /// Indexed by color: 0 red, 1 green, 2 blue, matching the branches below.
    /// </summary>
    public GameObject[] colorSigns;

    private GameObject ballonDefault;
    private GameController gameController; 

    private void Awake()
    {
        ballonDefault = GameObject.FindGameObjectWithTag("BalloonDefault");
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Balloon")
        {
            // The integer range excludes its maximum, so the border is 2 to 5. GameController
            // plays the catch sound and raises the border to its current counter if it is lower.
            gameController.SetTemporaryObstracleCounterBorder(Random.Range(2, 6));
            // The integer range gives 1, 2 or 3, so exactly one branch below runs.
            int randomColor = Random.Range(1, 4);
            if (randomColor == 1)
            {
                ballonDefault.GetComponent<SpriteRenderer>().sprite = redSprite;
                collision.gameObject.GetComponent<PlayerController>().SetCurrentColor("redColor");
                Instantiate(colorSigns[0], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (randomColor == 2)
            {
                ballonDefault.GetComponent<SpriteRenderer>().sprite = greenSprite;
                collision.gameObject.GetComponent<PlayerController>().SetCurrentColor("greenColor");
                Instantiate(colorSigns[1], collision.gameObject.transform.position, Quaternion.identity);
            }
            else if (randomColor == 3)
            {
                ballonDefault.GetComponent<SpriteRenderer>().sprite = blueSprite;
                collision.gameObject.GetComponent<PlayerController>().SetCurrentColor("blueColor");
                Instantiate(colorSigns[2], collision.gameObject.transform.position, Quaternion.identity);
            }
            // Only a balloon contact removes the pickup; other colliders leave it in place.
            Destroy(this.gameObject);
        }
    }
}
