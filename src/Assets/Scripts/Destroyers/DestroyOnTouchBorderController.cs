/*
 * Each frame, once the player has made a first touch, ends the game through GameController when no
 * camera renders this object's sprite.
 */
using UnityEngine;

public class DestroyOnTouchBorderController : MonoBehaviour
{
    public PlayerController playerController;
    public GameController gameController; // To set the game over to true

    private void Update()
    {
        if (gameObject.GetComponent<SpriteRenderer>().isVisible == false && playerController.GetFirstTouch() == true)
        {
            gameController.SetGameOver();
        }
    }
}
