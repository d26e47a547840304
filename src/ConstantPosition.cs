using UnityEngine;

/// <summary>
/// Pins the object to world x = 0 every frame, leaving y and z untouched.
/// </summary>
public class ConstantPosition : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(0,transform.position.y,transform.position.z);    
    }
}
