using UnityEngine;

public class Explode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes the object 15 seconds after it spawns.
        Destroy(this.gameObject, 15);
    }
}
