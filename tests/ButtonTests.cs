/*
 * Tests ButtonManager, MyButton and Scrollview against the stub GUI and a scripted touch device.
 * Each test adds buttons whose action is a Counter that counts its calls. Step sets one touch
 * through TouchAt and then polls the manager by hand, because the manager is not a component and
 * gets no frame messages. TapButtons plays a began, held and ended sequence followed by an empty
 * frame. Drawing checks read GUI.drawn, the list the stub GUI fills.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonTests : SceneTest
{
    class Counter : Boo.Lang.ICallable
    {
        public int calls;
        public object Call(object[] args) { calls++; return null; }
    }

    AudioSource source;
    AudioClip click = new AudioClip();
    ButtonManager manager;

    public ButtonTests()
    {
        InputObject();
        source = Make("Speaker").AddComponent<AudioSource>();
        Begin();
        manager = new ButtonManager(true, source, click);
    }

    /// <summary>
    /// Each button is 200 x 100, so by default it spans x 100 to 300 and y 100 to 200, and the
    /// point (150, 150) lands inside it.
    /// </summary>
    Counter Button(bool repeat, float x = 100, float y = 100)
    {
        Counter counter = new Counter();
        manager.Add(new MyButton(new Rect(x, y, 200, 100), "", repeat, counter));
        return counter;
    }

    // Each frame the device is read, then the buttons are polled.
    void Step(float x, float guiY, TouchPhase phase)
    {
        TouchAt(x, guiY, phase);
        manager.Update();
    }

    void TapButtons(int heldFrames = 0, float releaseX = 150)
    {
        Step(150, 150, TouchPhase.Began);
        for (int i = 0; i < heldFrames; i++) Step(150, 150, TouchPhase.Stationary);
        Step(releaseX, 150, TouchPhase.Ended);
        // After the release, one more frame and poll with no finger down.
        Touches();
        Frame();
        manager.Update();
    }

    [Fact]
    public void NormalButtonFiresOnReleaseInsideOnly()
    {
        Counter counter = Button(false);
        Step(150, 150, TouchPhase.Began);
        Step(150, 150, TouchPhase.Stationary);
        Assert.Equal(0, counter.calls);
        Step(150, 150, TouchPhase.Ended);
        Assert.Equal(1, counter.calls);

        // The release lands at x 400, past the button's right edge at 300, so the count stays at
        // 1.
        TapButtons(1, releaseX: 400);
        Assert.Equal(1, counter.calls);
    }

    [Fact]
    public void RepeatButtonFiresEveryHeldFrameAndDisabledNever()
    {
        Counter counter = Button(true);
        Counter disabled = Button(true, 100, 300);
        manager.Buttons[1].enabled = false;
        Step(150, 150, TouchPhase.Began);
        for (int i = 0; i < 3; i++) Step(150, 150, TouchPhase.Stationary);
        // Exactly 3 after Began plus three held frames: the Began frame adds nothing, and each
        // held frame adds one.
        Assert.Equal(3, counter.calls);

        // Point (150, 350) lies inside the disabled button, whose y spans 300 to 400.
        Step(150, 350, TouchPhase.Began);
        Step(150, 350, TouchPhase.Stationary);
        Step(150, 350, TouchPhase.Ended);
        Assert.Equal(0, disabled.calls);
    }

    [Fact]
    public void ButtonAddedLaterTakesTheTouch()
    {
        Counter under = Button(false);
        Counter over = Button(false);
        // Both buttons share one rect, and only the later one gets the tap.
        TapButtons();
        Assert.Equal(1, over.calls);
        Assert.Equal(0, under.calls);
    }

    [Fact]
    public void RemovalWaitsForDrawAndAbsentButtonChangesNothing()
    {
        Button(false);
        Button(false, 300);
        MyButton first = manager.Buttons[0], second = manager.Buttons[1];
        // The removal is only queued, and the list still has both buttons until Draw runs.
        manager.Remove(first);
        Assert.Equal(2, manager.Buttons.Length);
        manager.Draw();
        Assert.Equal(new[] { second }, manager.Buttons);

        manager.Remove(first);
        manager.Draw();
        Assert.Equal(new[] { second }, manager.Buttons);
    }

    [Fact]
    public void ClickSoundPlaysForNormalButtonsOnly()
    {
        Counter normal = Button(false);
        TapButtons();
        // Overlaps the first button and is added later, so the second tap goes to it and the first
        // count stays 1.
        Counter repeat = Button(true);
        TapButtons(2);
        Assert.True(normal.calls == 1 && repeat.calls > 0);
        Assert.Equal(new[] { click }, source.played);
    }

    [Fact]
    public void DrawingWithTexturePutsStyleAndColourBack()
    {
        Texture2D normal = new Texture2D(), hover = new Texture2D(), active = new Texture2D(), picture = new Texture2D();
        GUIStyle style = new GUIStyle();
        style.normal.background = normal;
        style.hover.background = hover;
        style.active.background = active;
        MyButton button = new MyButton(new Rect(0, 0, 50, 50), "go", style, false, picture, new Counter());
        button.color = new Color(1, 0, 0, 1);
        GUI.color = new Color(0, 1, 0, 1);
        manager.Add(button);
        manager.Draw();

        GUI.Drawn drawn = Assert.Single(GUI.drawn);
        Assert.Equal("Button", drawn.kind);
        // The stub records style.normal.background as the image, so seeing the picture here means
        // Draw swapped it in while drawing.
        Assert.Same(picture, drawn.image);
        Assert.Equal(new Color(1, 0, 0, 1), drawn.color);
        Assert.Equal(new[] { normal, hover, active }, new[] { style.normal.background, style.hover.background, style.active.background });
        // Afterwards the style backgrounds and the green GUI colour are back, even though the
        // control was drawn red.
        Assert.Equal(new Color(0, 1, 0, 1), GUI.color);
    }

    [Fact]
    public void ScrollviewLaysOutDrawsAndPopsItsButtons()
    {
        Texture2D background = new Texture2D();
        Scrollview scrollview = new Scrollview(new Rect(0, 500, 400, 80), new Vector2(100, 40), background);
        MyButton first = new MyButton(new Rect(0, 0, 100, 40), "a", false, null);
        scrollview.Push(first);
        scrollview.Push(new MyButton(new Rect(100, 0, 120, 60), "b", false, null));
        // Spans both buttons: right edge 100 + 120 = 220, height the larger 60.
        Assert.Equal(new Rect(0, 0, 220, 60), scrollview.otherRect);

        scrollview.Update();
        Assert.Equal(new[] { "DrawTexture", "BeginScrollView", "Button", "Button", "EndScrollView" }, GUI.drawn.Select(d => d.kind));
        Assert.Same(background, GUI.drawn[0].image);
        Assert.Equal(new[] { "a", "b" }, GUI.drawn.Skip(2).Take(2).Select(d => d.text));

        scrollview.Pop();
        // The list shrinks right after Pop, with no Draw in between, unlike Remove.
        Assert.Equal(new[] { first }, scrollview.buttonManager.Buttons);
    }
}
