using UnityEngine;

/// <summary>
/// While shaking, swaps localPosition between ASpot and BSpot every Rate seconds. Otherwise it
/// rests at ASpot.
/// </summary>
public class ShadowShake : MonoBehaviour
{
    public bool shaking;
    public Vector2 ASpot, BSpot;
    float count;
    public float Rate;
    bool flip;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!shaking)
        {
            transform.localPosition = ASpot;
            return;
        }
        count += Time.deltaTime;
        if (count < Rate) return;
        // Keeping the leftover time holds the average swap period at Rate on uneven frames.
        count -= Rate;
        flip = !flip;

        transform.localPosition = flip ? ASpot : BSpot;
    }
}
