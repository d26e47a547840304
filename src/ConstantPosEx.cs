using UnityEngine;

/// <summary>
/// Keeps the object on the x of its parent's position taken at Start, while y and z stay free.
/// </summary>
public class ConstantPosEx : MonoBehaviour
{
    public Vector3 pos;
    // Start is called before the first frame update
    void Start()
    {
        // Read only once, so later parent movement along x is ignored.
        pos = transform.parent.position;
        
    }

    // Update is called once per frame
    void Update()
    {
       transform.position = new Vector3(pos.x,transform.position.y,transform.position.z);    
    }
}
