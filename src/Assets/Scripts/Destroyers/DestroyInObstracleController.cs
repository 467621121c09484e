/*
 * Recycles obstacles instead of destroying them. The parent of any entering collider is moved up,
 * keeping its x, unless the collider is the player, one of the two cloud clones or an object named
 * like this trigger.
 */
using UnityEngine;

public class DestroyInObstracleController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player" &&
            collision.gameObject.name != "Cloud 2(Clone)" &&
            collision.gameObject.name != "Cloud 1(Clone)" &&
            collision.gameObject.name != "Destroyer In The Obstracle")
        {
            Debug.Log(collision.gameObject.transform.parent.gameObject.name);
            // The new y is this trigger's parent y plus 7.55, not the obstacle's own y. Example: a
            // parent at y = -2 sends the obstacle to 5.55.
            collision.gameObject.transform.parent.gameObject.transform.position =
                new Vector2(collision.gameObject.transform.parent.gameObject.transform.position.x,
                            this.gameObject.transform.parent.gameObject.transform.position.y + 7.55f);
        }
    }
}
