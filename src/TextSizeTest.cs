/*
 * Writes the serialized size into the Text's fontSize every frame, so inspector edits show at once
 * and any other change to the size is overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSizeTest : MonoBehaviour
{
    [SerializeField]
    int size = 300;

    Text t;

    private void Awake()
    {
        t = GetComponent<Text>();
    }

    private void Update()
    {
        t.fontSize = size;
    }
}
