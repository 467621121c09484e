/*
 * Moves its object upward at speed units per second every frame, with no game-over or quit check.
 */
using UnityEngine;

public class UpMoveController : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        this.gameObject.transform.position = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y + speed * Time.deltaTime);
    }
}
