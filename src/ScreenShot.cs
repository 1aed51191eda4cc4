/*
 * Pressing l captures the screen with System.Drawing and saves it as a file at a path from
 * LifetimeManager. It then reads that file back into a Texture2D and shows it on the RawImage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using Graphics = System.Drawing.Graphics;

public class ScreenShot : MonoBehaviour
{
    public RawImage img;
    public Texture2D screenshotTex;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("l"))
        {
            takeScreenShot();
        }
    }

    public void takeScreenShot()
    {
        // The bitmap takes Unity's Screen size, so CopyFromScreen copies only that many pixels
        // from the top-left of the desktop.
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Screen.width, Screen.height, PixelFormat.Format32bppPArgb);

        using (Graphics gfxScreenshot = Graphics.FromImage(bitmap))
        {
            gfxScreenshot.CopyFromScreen(0, 0, 0, 0, new System.Drawing.Size(Screen.width, Screen.height));
            try
            {
                // A failed save is only logged, and LoadPNG then reads whatever file is already at
                // that path.
                bitmap.Save(LifetimeManager.instance.GetLocalFilePath("ss.png"));
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        bitmap.Dispose();

        screenshotTex = LoadPNG(LifetimeManager.instance.GetLocalFilePath("ss.png"));

        img.texture = screenshotTex;
    }

    public Texture2D LoadPNG(string filePath)
    {
        Texture2D tex = null;
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            // The 2×2 size is a placeholder; LoadImage resizes the texture to the decoded image.
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
        }
        if (tex != null) tex.name = "screenshot";
        // Null is returned when the file does not exist, which leaves the RawImage with no
        // texture.
        return tex;
    }
}
