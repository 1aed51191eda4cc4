using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class TimelineTests : SceneTest
{
    PlayableDirector director => Get<PlayableDirector>("Director");
    TimelineControl timeline => TimelineControl.instance;

    [Fact]
    public void ShowStartsMainAtStartTimeAndKillsTheIntro()
    {
        Assert.Equal("Main", director.playableAsset.name);
        Assert.Equal(PlayState.Playing, director.state);
        Assert.InRange(director.time, timeline.StartTime, timeline.StartTime + 0.1);
        Assert.Contains("message 0x111 wParam 419", Started);
        Assert.False(LifetimeManager.instance.intro.activeSelf);
        WaitFor(() => Running("Untitled - Notepad").Length > 0);
    }

    [Fact]
    public void SpacePausesAndResumesTheDirector()
    {
        Press("space");
        Assert.Equal(PlayState.Paused, director.state);
        Press("space");
        Assert.Equal(PlayState.Playing, director.state);
    }

    [Fact]
    public void GlobalKeysJumpInMainAndStartTheIntermission()
    {
        director.playableAsset = timeline.Beach;
        var asked = Desktop(() => Press("2"));
        Assert.Equal("Main", director.playableAsset.name);
        Assert.InRange(director.time, 205, 205.1);
        Assert.Contains("WM_SETTEXT \"\"", asked);

        Press("5");
        Assert.Equal("Beach", director.playableAsset.name);
    }

    [Fact]
    public void IntermissionParksBeachThenPlaysIt()
    {
        director.gameObject.SendMessage("ActTwo");
        Assert.Equal(Color.clear, timeline.mainCam.backgroundColor);
        Assert.Equal("Beach", director.playableAsset.name);
        Assert.Equal(PlayState.Paused, director.state);
        Frames(1, timeline.IntermissionLength - 1);
        Assert.Equal(PlayState.Paused, director.state);
        Assert.Equal(0, director.time);
        Frames(1, 2);
        Assert.Equal(PlayState.Playing, director.state);
    }

    [Fact]
    public void FirstPauseHoldsForTheNarration()
    {
        director.gameObject.SendMessage("FirstPause");
        var audio = director.GetComponent<AudioSource>();
        Assert.Equal(PlayState.Paused, director.state);
        Assert.True(audio.isPlaying);
        Assert.Equal(timeline.pauseOneClip, audio.clip);
        Frames(1, timeline.pauseOneClip.length - 0.5f);
        Assert.Equal(PlayState.Paused, director.state);
        Frames(1, 1);
        Assert.Equal(PlayState.Playing, director.state);
    }

    [Fact]
    public void NextTimelineRestartsMain()
    {
        director.gameObject.SendMessage("ActTwo");
        director.gameObject.SendMessage("NextTimeline");
        Assert.Equal("Main", director.playableAsset.name);
        Assert.Equal(timeline.StartTime, director.time);
        Assert.Equal(PlayState.Playing, director.state);
    }

    [Fact]
    public void GlobalInputRaisesOnePressPerKeyDown()
    {
        var presses = 0;
        GlobalInput.OnKeyPress += k => presses++;
        keybd_event(0x70, 0, 0, System.UIntPtr.Zero);
        Frames(3);
        keybd_event(0x70, 0, 2, System.UIntPtr.Zero);
        Frames(1);
        Press("f");
        Assert.Equal(2, presses);
    }

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, System.UIntPtr dwExtraInfo);
}
