using UnityEngine;

/// <summary>
/// Offsets the start anchored position by Str toward any held arrow key and snaps back on release.
/// </summary>
public class StepWiggler : MonoBehaviour
{
    Vector2 ogPos;
    RectTransform t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<RectTransform>();
        ogPos = t.anchoredPosition;
    }

    public int Str = 5;
    // Update is called once per frame
    void Update()
    {
        var step = Vector2.zero;

        if (Input.GetKey(KeyCode.LeftArrow)) step.x = -Str;
        // When both keys are held, Right overrides Left and Down overrides Up.
        if (Input.GetKey(KeyCode.RightArrow)) step.x = Str;

        if (Input.GetKey(KeyCode.UpArrow)) step.y = Str;
        if (Input.GetKey(KeyCode.DownArrow)) step.y = -Str;

        t.anchoredPosition = ogPos+step;
    }
}
