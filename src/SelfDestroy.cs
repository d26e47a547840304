/*
 * Removes its GameObject eight seconds after it starts.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 8f);
    }
}
