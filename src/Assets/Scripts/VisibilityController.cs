/*
 * Wraps the player sideways: when no camera renders this object's sprite, the player jumps to the
 * mirrored x, scaled by 0.8. Example: x = 3 becomes -2.4.
 */
using UnityEngine;

public class VisibilityController : MonoBehaviour
{
    public GameObject Player;
    /// <summary>
    /// Allows one jump per stretch of being off-screen and is reset once the sprite shows again, so
    /// the player is not flipped back every frame.
    /// </summary>
    private int teleportedCounter;

    private void Update()
    {
        if (gameObject.GetComponent<SpriteRenderer>().isVisible == false)
        {
            if (teleportedCounter == 0)
            {
                Player.transform.position = new Vector2(-0.8f * Player.transform.position.x, Player.transform.position.y);
                teleportedCounter++;
            }
        }
        else
        {
            teleportedCounter = 0;
        }
    }

    public bool GetVisibility()
    {
        return gameObject.GetComponent<SpriteRenderer>().isVisible;
    }
}
