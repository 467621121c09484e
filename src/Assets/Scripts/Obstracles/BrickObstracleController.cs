/*
 * Hazard that ends the game through GameController whenever an object named exactly Balloon enters
 * its trigger; the brick itself stays in place.
 */
using UnityEngine;

public class BrickObstracleController : MonoBehaviour
{
    private GameController gameController;

    private void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Balloon")
        {
            gameController.SetGameOver();
        }
    }
}
