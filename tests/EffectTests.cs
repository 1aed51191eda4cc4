using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : SceneTest
{
    GameObject blaster => Get<Text>("Blaster").gameObject;
    Text text => blaster.GetComponent<Text>();

    void Beat(int beats)
    {
        for (var i = 0; i < beats; i++)
            blaster.SendMessage("OnBeat");
    }

    [Fact]
    public void ShakerSwapsScaleEverySpeedFrames()
    {
        var shaker = Get<Shaker>("Shaker").transform;
        Frames(8);
        Assert.Equal(Vector3.one * 1.2f, shaker.localScale);
        Frames(5);
        Assert.Equal(Vector3.one, shaker.localScale);
    }

    [Fact]
    public void ShadowShakeSwapsSpotsEveryRateWhileShaking()
    {
        var shake = Get<ShadowShake>("Shadow");
        Frames(1, shake.Rate);
        Assert.Equal(shake.ASpot, (Vector2)shake.transform.localPosition);
        Frames(1, shake.Rate);
        Assert.Equal(shake.BSpot, (Vector2)shake.transform.localPosition);
        shake.shaking = false;
        Frames(1);
        Assert.Equal(shake.ASpot, (Vector2)shake.transform.localPosition);
    }

    [Fact]
    public void StepWigglerStepsWhileAnArrowIsDown()
    {
        var wiggler = Get<RectTransform>("Wiggler");
        Press("left");
        Assert.Equal(new Vector2(635, 900), wiggler.anchoredPosition);
        Press("up");
        Assert.Equal(new Vector2(640, 905), wiggler.anchoredPosition);
        Frames(1);
        Assert.Equal(new Vector2(640, 900), wiggler.anchoredPosition);
    }

    [Fact]
    public void StupidLookAtFollowsTheTarget()
    {
        var look = Get<StupidLookAt>("LookAt");
        look.target.position = new Vector3(650, 300, 0);
        Frames(1);
        Assert.Equal(new Vector3(1, 0, 0), look.transform.forward);
    }

    [Fact]
    public void TeaSwapsSpritesEveryFrame()
    {
        var tea = Get<Image>("Tea");
        var first = tea.sprite;
        Frames(1);
        Assert.NotEqual(first, tea.sprite);
        Frames(1);
        Assert.Equal(first, tea.sprite);
    }

    [Fact]
    public void SpriteSequenceAdvancesAndWraps()
    {
        var image = Get<Image>("Sprites");
        foreach (var name in new[] { "frame1", "frame2", "frame3", "frame1" })
        {
            Frames(1, 0.5f);
            Assert.Equal(name, image.sprite.name);
        }
    }

    [Fact]
    public void SpriteSequenceOverrideAndAddedSprites()
    {
        var sequence = Get<SpriteSequence>("Sprites");
        sequence.overRide = true;
        Frames(1, 0.5f);
        Assert.Equal("override", sequence.GetComponent<Image>().sprite.name);
        sequence.overRide = false;
        sequence.gameObject.SendMessage("AddSprites");
        Assert.Equal(5, sequence.sprites.Count);
        Frames(1, 0.5f);
        Assert.Equal(sequence.sprites[0], sequence.GetComponent<Image>().sprite);
    }

    [Fact]
    public void TextSizeIsHeld()
    {
        var size = Get<Text>("TextSize");
        size.fontSize = 10;
        Frames(1);
        Assert.Equal(300, size.fontSize);
    }

    [Fact]
    public void BlasterShowsEachLineOnABeatThenHides()
    {
        var shadow = Get<Text>("Shadow");
        blaster.SendMessage("LoadLines", "blast1");
        Beat(2);
        Assert.True(text.enabled && shadow.enabled);
        Assert.Equal("Placeholder line 2", text.text);
        Assert.Equal(text.text, shadow.text);
        Assert.NotEqual(Color.white, text.color);
        Assert.Equal(Vector3.one * 1.5f, blaster.transform.localScale);
        Frames(1);
        Assert.Equal(Vector3.one * 1.25f, blaster.transform.localScale);
        Beat(10);
        Assert.Equal("Placeholder line 12", text.text);
        Beat(1);
        Assert.False(text.enabled || shadow.enabled);
    }

    [Fact]
    public void BlasterLineWindows()
    {
        blaster.SendMessage("LoadLines", "none");
        Beat(1);
        Assert.False(text.enabled);

        blaster.SendMessage("LoadLines", "blast1");
        blaster.SendMessage("SetLimit");
        blaster.SendMessage("SetLimit");
        Beat(1);
        Assert.Equal("Placeholder line 9", text.text);
        blaster.SendMessage("HardDoes");
        Beat(1);
        Assert.Equal("Placeholder line 9", text.text);
        blaster.SendMessage("SetLimit");
        Beat(1);
        Assert.False(text.enabled);
    }

    [Fact]
    public void BlasterFlashes()
    {
        blaster.SendMessage("SetFlash", "true");
        Frames(1);
        var flashed = text.color;
        Frames(1);
        Assert.NotEqual(flashed, text.color);
        blaster.SendMessage("SetFlash", "no");
        Frames(1);
        Assert.Equal(Color.white, text.color);
    }
}
