// Stand-in for Unity's UI, networking, playables, timeline and assertions modules, only the members the
// scripts call.
using System.IO;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        internal override string State => $" sprite={sprite?.name}";
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        internal override string State => $" texture={texture?.name}";
    }

    public class Text : Graphic
    {
        public string text;
        public int fontSize = 14;

        internal override string State => $" text=\"{text}\" enabled={enabled} color={color} fontSize={fontSize}";
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal virtual bool Receive(byte[] data) => true;
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; } = new Texture2D(2, 2);

        internal override bool Receive(byte[] data) => texture.LoadImage(data);
    }

    /// <summary>
    /// Reads a local file at SendWebRequest; a missing or unreadable file is a network error.
    /// </summary>
    public class UnityWebRequest : System.IDisposable
    {
        readonly string uri;

        public UnityWebRequest(string uri, DownloadHandler downloadHandler)
        {
            this.uri = uri;
            this.downloadHandler = downloadHandler;
        }

        public DownloadHandler downloadHandler { get; }
        public bool isNetworkError => error != null;
        public bool isHttpError => false;
        public string error { get; private set; }

        public UnityWebRequest SendWebRequest()
        {
            try
            {
                if (!downloadHandler.Receive(File.ReadAllBytes(uri)))
                    error = "Cannot decode " + uri;
            }
            catch (IOException e)
            {
                error = e.Message;
            }
            return this;
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
    }
}

namespace UnityEngine.Playables
{
    public class PlayableAsset : Object { }

    public enum PlayState { Paused, Playing }

    /// <summary>
    /// Plays no tracks: its time advances by deltaTime while it plays.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
        public double time;
        public PlayableAsset playableAsset;

        public PlayState state { get; private set; }

        public void Play() => state = PlayState.Playing;
        public void Pause() => state = PlayState.Paused;
        public void Resume() => state = PlayState.Playing;

        void Update()
        {
            if (state == PlayState.Playing)
                time += Time.deltaTime;
        }

        internal override string State => $" asset={playableAsset?.name} time={time:F2} state={state}";
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : Playables.PlayableAsset { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
