using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DesktopTests : SceneTest
{
    static string WindowInfo(IntPtr window)
    {
        var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-id " + window) { UseShellExecute = false, RedirectStandardOutput = true });
        return xwininfo.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void PdfViewerFollowsThePanel()
    {
        var pdf = UnityEngine.Object.FindObjectOfType<PDFControl>();
        Press("z");
        WaitFor(() => (pdf.PdfWindow = WindowManager.instance.GetWindowsThatContain("HarpyEagle.pdf").LastOrDefault()) != IntPtr.Zero);
        // The viewer may resize itself once its page is drawn; each frame puts it back.
        var info = "";
        WaitFor(() => { Frames(1); return (info = WindowInfo(pdf.PdfWindow)).Contains("Width: 400\n"); });
        Assert.Contains("Absolute upper-left X:  100\n", info);
        Assert.Contains("Absolute upper-left Y:  " + (Screen.height - 850) + "\n", info);
        Assert.Contains("Height: 300\n", info);

        pdf.pdfRect.gameObject.SetActive(false);
        Frames(1);
        Assert.Contains("Map State: IsUnMapped", WindowInfo(pdf.PdfWindow));

        pdf.gameObject.SendMessage("OpenPDF", "HarpyEagle.pdf");
        WaitFor(() => Running("net48/HarpyEagle.pdf").Length == 0);
        WaitFor(() => Running("StreamingAssets/HarpyEagle.pdf").Length == 1);
        PlayerLoop.Quit();
        WaitFor(() => Running("HarpyEagle.pdf").Length == 0);
    }

    [Fact]
    public void PicturesAreWrittenCollectedAndLoaded()
    {
        var pictures = PictureDisplayControl.instance;
        foreach (var name in new[] { "beach", "eagle", "remember", "sleeping" })
            using (var image = System.Drawing.Image.FromFile(Path.Combine(Pictures, name + ".png")))
                Assert.Equal(64, image.Width);
        Frames(40);
        var images = Directory.GetFiles(Pictures).Count(f => f.EndsWith(".png") || f.EndsWith(".jpg"));
        Assert.Equal(Math.Min(images, 30), pictures.LoadedImages.Count);
    }

    static int LoadedWith(int count, byte[] content)
    {
        var files = Enumerable.Range(0, count).Select(i => Path.Combine(Pictures, "extra" + i + ".jpg")).ToList();
        try
        {
            files.ForEach(f => File.WriteAllBytes(f, content));
            Restart();
            Frames(100);
            return PictureDisplayControl.instance.LoadedImages.Count;
        }
        finally
        {
            files.ForEach(File.Delete);
        }
    }

    [Fact]
    public void AtMostThirtyPicturesAreLoadedAndUnreadableOnesSkipped()
    {
        Assert.Equal(30, LoadedWith(30, File.ReadAllBytes(Path.Combine(Pictures, "beach.png"))));
        Assert.Equal(4, LoadedWith(1, new byte[] { 1, 2, 3 }));
    }

    [Fact]
    public void WallpaperIsSetFromCollectedPicturesUntilQuit()
    {
        var pictures = PictureDisplayControl.instance.gameObject;
        Func<string, string> signal = method => Desktop(() =>
        {
            pictures.SendMessage(method);
            System.Threading.Thread.Sleep(200);
        });
        Assert.DoesNotContain("SystemParametersInfo", signal("SetBackground"));
        Frames(40);
        Assert.Contains("SystemParametersInfo action 0x14 value \"" + Pictures + "/", signal("SetBackground"));
        Assert.Contains(Path.Combine(Pictures, "remember.png"), signal("SetRemember"));
        Assert.Contains(Path.Combine(Pictures, "sleeping.png"), signal("SetSleeping"));
        PlayerLoop.Quit();
        Assert.DoesNotContain("SystemParametersInfo", signal("SetBackground"));
    }

    [Fact]
    public void RecorderWritesTheRecordedPanels()
    {
        Press("q");
        Frames(3);
        Press("q");
        Press("s");
        using (var reader = new BinaryReader(File.OpenRead("debug.qnim")))
        {
            Assert.Equal(4, reader.ReadInt32());
            Assert.Equal(0u, reader.ReadUInt32());
            var quads = reader.ReadInt32();
            for (var i = 0; i < quads; i++)
            {
                var id = reader.ReadString();
                Assert.NotEqual("Canvas", id);
                Assert.Equal("Untagged", reader.ReadString());
                var rect = new Rect(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                if (id == "PdfPanel")
                    Assert.Equal(new Rect(100f / Screen.width, 550f / Screen.height, 400f / Screen.width, 300f / Screen.height), rect);
            }
        }
    }

    [Fact]
    public void ScreenshotIsSavedAndShown()
    {
        File.Delete(LifetimeManager.instance.GetLocalFilePath("ss.png"));
        Press("l");
        var texture = (Texture2D)Get<RawImage>("Screenshot").texture;
        Assert.Equal("screenshot", texture.name);
        Assert.Equal(Screen.width, texture.width);
        Assert.True(File.Exists(LifetimeManager.instance.GetLocalFilePath("ss.png")));
    }

    [Fact]
    public void ScreenScalerTakesThePrimaryScreenOrTheOverride()
    {
        Assert.Equal(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, Screen.width);
        Assert.True(Screen.fullScreen);
        var scaler = new GameObject("Scaler").AddComponent<ScreenScaler>();
        scaler.Override = true;
        scaler.OverrideRes = new Vector2(800, 600.7f);
        Frames(1);
        Assert.Equal(600, Screen.height);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void SinkerBroadcastsToEveryClientUntilQuit()
    {
        var clients = new[] { new TcpClient("127.0.0.1", Syncr.SilentRunner.Port), new TcpClient("127.0.0.1", Syncr.SilentRunner.Port) };
        System.Threading.Thread.Sleep(200);
        Press("v");
        PlayerLoop.Quit();
        foreach (var client in clients)
        {
            var reader = new StreamReader(client.GetStream());
            Assert.StartsWith("SPAWNPOPUP 100 100 200 500", reader.ReadLine());
            Assert.Null(reader.ReadLine());
        }
    }
}
