/*
 * Spins its object about the z axis at 200 degrees per second, but not after game over or while
 * the quit screen is up.
 */
using UnityEngine;

public class RotateController : MonoBehaviour
{
    private GameController gameController;

    private void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    private void Update()
    {
        if (gameController.GetGameOver() == false && gameController.GetQuitButtonIsPressed() == false)
        {
            transform.Rotate(new Vector3(0f, 0f, 200f) * Time.deltaTime);
        }
    }
}
