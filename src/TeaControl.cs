/*
 * Alternates the attached Image between two sprites on every rendered frame, so the rate depends
 * on the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeaControl : MonoBehaviour
{
    public RectTransform teaRect;
    Image img;
    public Sprite teaImg1, teaImg2;
    bool flip;
    float ind = 50;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        flip = !flip;
        img.sprite = flip ? teaImg1 : teaImg2;
    }

    private void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Converts teaRect to screen space and flips y to a top-left origin; on a 1080-high screen, y
    /// 100 with height 50 becomes 930.
    /// </summary>
    void SetToRect()
    {
        if (teaRect == null) return;
        var rect = RectTransformToScreenSpace(teaRect);
        rect.y = Screen.height - rect.y - rect.height;
    }
    public void OnPointerEnter()
    {
    }
    public void OnPointerExit()
    {
    }

    Rect RectTransformToScreenSpace(RectTransform transform)
    {
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        return new Rect((Vector2)transform.position - (size * 0.5f), size);
    }
}
