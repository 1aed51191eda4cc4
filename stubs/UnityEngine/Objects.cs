// Stand-in for Unity's objects, components and assets, only the members the scripts call. No renderer:
// a component's visible state is what `?` prints (PlayerLoop).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // Like Unity's serializer, public List fields never stay null.
            foreach (var field in type.GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                if (field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            components.Add(component);
            PlayerLoop.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            var received = false;
            foreach (var component in components.ToArray())
                received |= PlayerLoop.Call(component, methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual string State => "";
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(System.Collections.IEnumerator routine) => PlayerLoop.StartCoroutine(routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 forward = new Vector3(0, 0, 1);

        public Vector3 localPosition { get => position; set => position = value; }
        public Vector3 lossyScale => localScale;

        public void LookAt(Transform target) => forward = (target.position - position).normalized;

        internal override string State => $" position={position} scale={localScale} forward={forward}";
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect(sizeDelta * -0.5f, sizeDelta);
        public Vector2 anchoredPosition { get => position; set => position = new Vector3(value.x, value.y, position.z); }

        internal override string State => base.State + $" size={sizeDelta}";
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        internal override string State => $" background={backgroundColor}";
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float playedAt = float.NegativeInfinity;

        public bool isPlaying => clip != null && Time.time < playedAt + clip.length;

        public void Play() => playedAt = Time.time;

        internal override string State => $" clip={clip?.name} playing={isPlaying}";
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        Bitmap bitmap;

        public Texture2D(int width, int height)
        {
            bitmap = new Bitmap(width, height);
        }

        public int width => bitmap.Width;

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                // Copying decodes the image, so a file that is no image fails here.
                bitmap = new Bitmap(Image.FromStream(new MemoryStream(data)));
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame { }

    public enum KeyCode { Space, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();

        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key == KeyCode.Space ? "space" : key.ToString().Replace("Arrow", "").ToLower());
        // Keys are down for one frame only, so a held key is a key down.
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static string streamingAssetsPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }
}
