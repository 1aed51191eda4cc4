/*
 * Loads the lines of the blast1 text resource at Start and starts hidden. LoadLines picks a loaded
 * set. Each OnBeat shows the next line on both the main and shadow Text, in a random colour, and
 * pops the scale to 1.5×; Update eases the scale back. After the last line, the next beat hides
 * both texts and drops the set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextBlaster : MonoBehaviour
{
    Text mainText;
    public Text shadowText;

    Dictionary<string,List<string>> textLines = new Dictionary<string, List<string>>();
    List<string> currentLines;

    public int index;

    Vector3 ogScale;

    bool flashing;

    int limit;
    // Start is called before the first frame update
    void Start()
    {
        mainText = GetComponent<Text>();
        LoadText("blast1");
        HideText();
        ogScale = transform.localScale;
    }

    /// <summary>
    /// Moves index to the old limit and raises limit by 8; from limit 0 this gives index 0, limit
    /// 8, and the next call gives index 8, limit 16.
    /// </summary>
    public void SetLimit()
    {
        index = limit;
        limit = limit + 8;
    }

    public void HardDoes()
    {
        index = 8;
        limit = 16;
    }

    // Update is called once per frame
    void Update()
    {
        // Halves the gap to the original scale each frame: 1.5 → 1.25 → 1.125.
        transform.localScale += (ogScale - transform.localScale)*0.5f;

        if (flashing)
        {
            mainText.color = new Color(Random.value, Random.value, Random.value);
        }
    }

    void SetFlash(string s)
    {
        // A string that does not parse leaves flashing false, which resets the colour to white.
        bool.TryParse(s, out flashing);
        if (!flashing)
        {
            mainText.color = Color.white;
        }
        TransparentWindow.instance.SetTopMost();
    }

    public void StupidSet()
    {
    }

    public void OnBeat()
    {
        if (currentLines == null)
        {
            return;
        }

        shadowText.enabled = true;
        mainText.enabled = true;
        transform.localScale = ogScale*1.5f;
        // The end check comes after the texts are enabled, so the end beat enables them and
        // HideText turns them off again in the same call.
        if (index >= currentLines.Count)
        {
            index = 0;
            HideText();
            currentLines = null;
            return;
        }

        shadowText.text = currentLines[index];
        // Both texts get the same line, and the post-increment moves to the next line only after
        // that.
        mainText.text = currentLines[index++];
        mainText.color = new Color(Random.value,Random.value, Random.value);
    }

    public void LoadLines(string p)
    {
        if (textLines.ContainsKey(p))
        {
            currentLines = textLines[p];
            index = 0;
            limit = 0;
            shadowText.text = currentLines[0];
            mainText.text = currentLines[0];

        }
    }

    void LoadText(string fileName)
    {
        
        // The pattern tries \r before \r\n, so Windows line endings split into an extra empty
        // piece, which the whitespace check skips.
        string[] lines = System.Text.RegularExpressions.Regex.Split(Resources.Load<TextAsset>(fileName).text, "\n|\r|\r\n");

        var li = new List<string>();

        for(int i = 0; i < lines.Length; i++)
        {
            var current = lines[i];
            if (string.IsNullOrWhiteSpace(current)) continue;
            li.Add(current);
        }
        // Dictionary.Add throws if the same file name is loaded twice.
        textLines.Add(fileName, li);
        index = 0;
    }

    void HideText(string s = "")
    {
        mainText.enabled = false;
        shadowText.enabled = false;
    }
}
