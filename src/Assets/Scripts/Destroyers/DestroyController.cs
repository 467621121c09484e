/*
 * Destroys any collider entering this trigger except the player: the two cloud clones are
 * destroyed directly, and anything else is destroyed through its parent object.
 */
using UnityEngine;

public class DestroyController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
        {
            if (collision.gameObject.name == "Cloud 2(Clone)" || collision.gameObject.name == "Cloud 1(Clone)")
            {
                Destroy(collision.gameObject);
            }
            else
            {
                // Destroying the parent removes the whole object, not just the child that owns the
                // collider.
                Destroy(collision.gameObject.transform.parent.gameObject);
            }
        }
    }
}
