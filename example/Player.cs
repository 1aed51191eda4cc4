// The start: does Unity's part and no more. Builds the show's scene, each part wired as the timeline
// and the inspector would, with blank placeholder art, then runs the stand-in player loop on standard
// input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

public static class Player
{
    static void Main()
    {
        BuildScene();
        PlayerLoop.Run(Console.In);
    }

    public static void BuildScene()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.backgroundColor = new Color(0, 0, 0);
        var intro = new GameObject("Intro");

        var director = new GameObject("Director", typeof(PlayableDirector), typeof(AudioSource));
        var timeline = director.AddComponent<TimelineControl>();
        timeline.Intro = new TimelineAsset { name = "Intro" };
        timeline.Main = new TimelineAsset { name = "Main" };
        timeline.Beach = new TimelineAsset { name = "Beach" };
        timeline.StartTime = 12;
        timeline.pauseOneClip = new AudioClip { name = "narration", length = 4 };
        timeline.audioSource = director.GetComponent<AudioSource>();
        timeline.mainCam = camera;

        var managers = new GameObject("Managers", typeof(LifetimeManager), typeof(WindowManager), typeof(TransparentWindow),
            typeof(GlobalInput), typeof(NotepadControl), typeof(SinkerControl), typeof(ScreenScaler), typeof(QuadFrameRecorder));
        managers.GetComponent<LifetimeManager>().intro = intro;

        Panel("Canvas", 640, 512, 1280, 1024, typeof(Canvas));

        // The viewer follows PdfPanel, and hides while it is inactive, so its control sits beside it.
        new GameObject("Pdf").AddComponent<PDFControl>().pdfRect = (RectTransform)Panel("PdfPanel", 300, 700, 400, 300).transform;

        var pictures = Panel("Pictures", 900, 700, 300, 200, typeof(PictureDisplayControl)).GetComponent<PictureDisplayControl>();
        pictures.PresetPics.Add(Blank("beach"));
        pictures.PresetPics.Add(Blank("eagle"));
        pictures.Remember = Blank("remember");
        pictures.Sleeping = Blank("sleeping");

        var screenshot = Panel("Screenshot", 900, 300, 320, 256, typeof(RawImage), typeof(ScreenShot));
        screenshot.GetComponent<ScreenShot>().img = screenshot.GetComponent<RawImage>();

        var tea = Panel("Tea", 150, 150, 100, 100, typeof(Image), typeof(TeaControl));
        var teaControl = tea.GetComponent<TeaControl>();
        teaControl.teaRect = (RectTransform)tea.transform;
        teaControl.teaImg1 = Art("tea1");
        teaControl.teaImg2 = Art("tea2");

        var sequence = Panel("Sprites", 400, 150, 128, 128, typeof(Image), typeof(SpriteSequence)).GetComponent<SpriteSequence>();
        sequence.sprites.AddRange(new[] { Art("frame1"), Art("frame2"), Art("frame3") });
        sequence.spritesTwo.AddRange(new[] { Art("extra1"), Art("extra2") });
        sequence.frameRate = 0.5f;
        sequence.overrideSprite = Art("override");

        var shadow = Panel("Shadow", 640, 512, 800, 200, typeof(Text), typeof(ShadowShake));
        var shake = shadow.GetComponent<ShadowShake>();
        shake.shaking = true;
        shake.ASpot = new Vector2(644, 508);
        shake.BSpot = new Vector2(636, 516);
        shake.Rate = 0.1f;
        Panel("Blaster", 640, 512, 800, 200, typeof(Text), typeof(TextBlaster)).GetComponent<TextBlaster>().shadowText = shadow.GetComponent<Text>();

        Panel("Wiggler", 640, 900, 200, 50, typeof(StepWiggler));
        Panel("Shaker", 1100, 150, 100, 100, typeof(Shaker)).GetComponent<Shaker>().Strength = 1.2f;
        var target = new GameObject("Target").transform;
        target.position = new Vector3(640, 512, -100);
        Panel("LookAt", 640, 300, 50, 50, typeof(StupidLookAt)).GetComponent<StupidLookAt>().target = target;
        Panel("TextSize", 640, 100, 600, 100, typeof(Text), typeof(TextSizeTest));
        Panel("TextSwitcher", 640, 200, 200, 50, typeof(TextSwitcher));
    }

    static GameObject Panel(string name, float x, float y, float width, float height, params Type[] components)
    {
        var panel = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        var rect = (RectTransform)panel.transform;
        rect.position = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return panel;
    }

    static Texture2D Blank(string name) => new Texture2D(64, 64) { name = name };

    static Sprite Art(string name) => new Sprite { name = name, texture = Blank(name) };
}
