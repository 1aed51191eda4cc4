using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class PictureDisplayControl : MonoSingleton<PictureDisplayControl>
{
    public List<Texture> LoadedImages = new List<Texture>();
    List<string> ImageFiles = new List<string>();
    public List<Texture2D> PresetPics = new List<Texture2D>();
    System.Random rng = new System.Random();
    BackgroundChanger bgChange;
    public Texture2D Remember;
    public Texture2D Sleeping;

    void Start()
    {
        bgChange = new BackgroundChanger();
        PresetPictures();
        StartCoroutine(LoadImagesFromPictures());
        StartCoroutine(LoadTextureLoop());
    }

    void PresetPictures()
    {
        DirectoryInfo info = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "/Pictures/");
        byte[] bytes;
        foreach (Texture2D file in PresetPics)
        {
            // Each preset is written under its texture name as PNG, overwriting any file of the
            // same name.
            var filePath = Path.Combine(info.FullName, file.name) + ".png";
            bytes = file.EncodeToPNG();
            File.WriteAllBytes(filePath, bytes);
        }
        var rememberPath = Path.Combine(info.FullName, "remember") + ".png";
        bytes = Remember.EncodeToPNG();
        File.WriteAllBytes(rememberPath, bytes);
        var sleepingPath = Path.Combine(info.FullName, "sleeping") + ".png";
        bytes = Sleeping.EncodeToPNG();
        File.WriteAllBytes(sleepingPath, bytes);
    }

    public void SetRemember()
    {
        DirectoryInfo info = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "/Pictures/");
        var rememberPath = Path.Combine(info.FullName, "remember") + ".png";
        bgChange.SetRemember(rememberPath);
    }

    public void SetSleeping()
    {
        DirectoryInfo info = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "/Pictures/");
        var sleepingPath = Path.Combine(info.FullName, "sleeping") + ".png";
        bgChange.SetRemember(sleepingPath);
    }

    IEnumerator LoadImagesFromPictures()
    {
        DirectoryInfo info = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "/Pictures/");
        FileInfo[] fileInfo = info.GetFiles();
        List<FileInfo> images = new List<FileInfo>(fileInfo);
        images = images.FindAll(e => e.Extension.ToLower() == ".jpg" || e.Extension.ToLower() == ".png");
        int n = images.Count;
        // Fisher-Yates shuffle, so each ordering of the images is equally likely before the cap is
        // taken.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            var image = images[k];
            images[k] = images[n];
            images[n] = image;
        }

        // At most 30 shuffled images are kept, so a large folder yields a random subset of 30.
        int cap = Mathf.Min(images.Count, 30);

        bgChange.Start();
        for (var i = 0; i < cap; i++)
        {
            // A file may be removed between listing and this check, so missing paths are dropped.
            if (File.Exists(images[i].FullName))
                ImageFiles.Add(images[i].FullName);
            // Yielding once per file spreads the checks over frames.
            yield return new WaitForEndOfFrame();
        }
        bgChange.imagePaths = ImageFiles;
    }

    public void SetBackground()
    {
        // Nothing to switch to until at least one image path has been collected.
        if (bgChange.imagePaths.Count == 0)
            return;
        bgChange.ChangeFlag = true;
    }

    private void OnApplicationQuit()
    {
        bgChange.CloseFlag = true;
    }

    private int loadingInd;
    IEnumerator LoadTextureLoop()
    {
        while (true)
        {
            // The list grows while the earlier coroutine runs, so the index only advances when a
            // new path exists and the loop keeps polling.
            if (loadingInd < ImageFiles.Count)
            {
                var loc = ImageFiles[loadingInd++];
                UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(loc);
                yield return uwr.SendWebRequest();

                // Failed loads are logged and skipped, and the index still moves past them, so
                // they are never retried.
                if (uwr.isNetworkError || uwr.isHttpError)
                {
                    Debug.Log(uwr.error);
                }
                else
                {
                    Texture texture = ((DownloadHandlerTexture)uwr.downloadHandler).texture;
                    LoadedImages.Add(texture);
                }
                uwr.Dispose();
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
