/*
 * Records the screen rectangle of each RectTransform in the scene, except one Canvas, once per
 * frame while recording is on, and saves the frames to a binary file. Start builds the panel list
 * once. Update toggles recording with q, saves with s, and appends one captured frame per frame
 * while recording. Each capture converts every panel to screen space, divides by the screen size
 * and stores the result as a Quad. recordedFrames is never cleared, so a second recording appends
 * to the first, and its millis start again from zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;

using System;

public class QuadFrameRecorder : MonoBehaviour
{
    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }

    /// <summary>
    /// One panel's name, tag and rectangle, stored as fractions of the screen size.
    /// </summary>
    [Serializable]
    public struct Quad
    {
        public Quad(string _id, string _tag, Rect r)
        {
            ID = _id;
            tag = _tag;
            x = r.x;
            y = r.y;
            w = r.width;
            h = r.height;
        }
        public string ID;
        public string tag;
        public float x, y, w, h;
    }

    [Serializable]
    public struct QuadFrame
    {
        public uint millis;
        public Quad[] quads;
    }
    public List<QuadFrame> recordedFrames;
    public List<RectTransform> panels;

    QuadFrame lastFrame;
    bool isRecording;
    float recordStartTime;

    // Start is called before the first frame update
    void Start()
    {
        panels = new List<RectTransform>(FindObjectsOfType<RectTransform>());

        // Find returns only the first RectTransform that carries a Canvas, so only that one is
        // removed and any other canvases stay in the list.
        panels.Remove(panels.Find(e => e.GetComponent<Canvas>() != null));
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("q"))
        {
            isRecording = !isRecording;
            if (isRecording)
            {
                recordStartTime = Time.time;
                Debug.Log("Starting recording!");
            }
            else Debug.Log("Stopped recording!");
        }

        if (Input.GetKeyDown("s"))
        {
            Debug.Log("Saving " + recordedFrames.Count + " frames to file!");
            WriteToBinaryFile("debug.qnim");
        }

        // Elapsed time is truncated to whole milliseconds; 1.2345 s since the toggle gives 1234.
        if (isRecording) recordedFrames.Add(CaptureQuadFrame((uint)((Time.time - recordStartTime) * 1000)));
    }


    QuadFrame CaptureQuadFrame(uint millis)
    {
        QuadFrame f = new QuadFrame();
        List<Quad> quads = new List<Quad>();
        f.millis = millis;

        foreach (RectTransform panel in panels)
        {
            quads.Add(new Quad(panel.name, panel.tag, GetNormalizedRect(RectTransformToScreenSpace(panel))));
        }

        f.quads = quads.ToArray();

        lastFrame = f;

        return f;
    }

    Rect GetNormalizedRect(Rect r)
    {   
        // Each value is divided by the matching screen dimension; x = 480 on a 1920-wide screen
        // gives 0.25.
        return new Rect(r.x / Screen.width, r.y / Screen.height, r.width / Screen.width, r.height / Screen.height);
    }

    public static Rect RectTransformToScreenSpace(RectTransform transform)
    {
        // lossyScale turns the local rect size into world units, and the rect is then placed so
        // that transform.position is its centre; a 200×100 size at (500, 300) gives x 400, y 250.
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        return new Rect((Vector2)transform.position - (size * 0.5f), size);
    }



    /// <summary>
    /// The layout is an int32 frame count, then for each frame a uint32 millis and an int32 quad
    /// count, then for each quad the ID and tag as length-prefixed strings and four floats in x, y,
    /// w, h order. FileMode.Create overwrites any existing file.
    /// </summary>
    void WriteToBinaryFile(string baseName)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Open(baseName, FileMode.Create)))
        {
            writer.Write(recordedFrames.Count);

            foreach (QuadFrame frame in recordedFrames)
            {
                // Millis
                writer.Write(frame.millis);

                // Number of quads in frame
                writer.Write(frame.quads.Length);
                foreach (Quad objInfo in frame.quads)
                {
                    writer.Write(objInfo.ID);
                    writer.Write(objInfo.tag);
                    writer.Write(objInfo.x);
                    writer.Write(objInfo.y);
                    writer.Write(objInfo.w);
                    writer.Write(objInfo.h);
                }
            }
        }
    }
}
