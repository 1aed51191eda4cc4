using UnityEngine;

/// <summary>
/// Switches between the start scale and start scale times Strength every Speed frames, so the pace
/// follows frame rate.
/// </summary>
public class Shaker : MonoBehaviour
{
    public float Strength = 1;
    public int Speed = 5;
    int count;
    Vector3 ogScale;
    bool flip;
    // Start is called before the first frame update
    void Start()
    {
        ogScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        count++;
        if (count < Speed) return;
        count = 0;
        flip = !flip;
        transform.localScale = flip ? ogScale:ogScale*Strength;

    }
}
