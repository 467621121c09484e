/*
 * Scrolls its object downward at movementSpeed units per second while the game is not over and
 * quit is not pressed. Objects tagged Obstracle also wait for the player's first touch, while all
 * other objects scroll from the start.
 */
using UnityEngine;

public class VerticalMoveController : MonoBehaviour
{
    public float movementSpeed;

    private GameController gameController;
    private PlayerController playerController;

    private void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        // Needs an object tagged Player that carries a PlayerController.
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    private void Update()
    {
        if (gameController.GetGameOver() == false && gameController.GetQuitButtonIsPressed() == false)
        {
            if (this.gameObject.tag == "Obstracle" && playerController.GetFirstTouch() == true)
            {
                MoveVertical();
            }

            // A tag is either Obstracle or not, so at most one of these two calls runs each frame.
            if (this.gameObject.tag != "Obstracle")
            {
                MoveVertical();
            }
        }
    }

    private void MoveVertical()
    {
        this.gameObject.transform.position = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y - movementSpeed * Time.deltaTime);
    }
}
