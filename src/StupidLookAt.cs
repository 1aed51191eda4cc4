using UnityEngine;

public class StupidLookAt : MonoBehaviour
{
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Re-aims the forward axis at target every frame.
        transform.LookAt(target);
    }
}
