/*
 * Removes its own game object destroyTime seconds after it starts.
 */
using UnityEngine;

public class DestroyByTimeController : MonoBehaviour
{
    public float destroyTime;

    private void Start()
    {
        Destroy(this.gameObject, destroyTime);
    }
}
