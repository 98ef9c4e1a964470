/*
 * Checks the two touch trackers, MyInput and MyInputCS (through MyInputBehavior), which map
 * fingers and the mouse into static per-slot arrays of ids, down and drag flags, and points. Each
 * test feeds touches or mouse messages, runs a frame and reads those arrays. The tests cover slot
 * reuse, the five-slot cap, raycasts into the scene, mouse hand-off and when the late-input hook
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
    [Fact]
    public void TouchOnTaggedBoxRecordsHitAndSixthTouchIsIgnored()
    {
        MainCamera();
        GameObject box = Make("Box");
        box.tag = "Board";
        box.AddComponent<BoxCollider>().size = new Vector3(4, 4, 2);
        GameObject input = Make("Input");
        input.tag = "Board";
        input.AddComponent<MyInput>();
        Begin();

        // The centre of the 960×640 screen, seen from the camera at z -10, hits the near face of
        // the box, which is 2 deep, at z -1.
        Touches(Finger(7, 480, 320));
        Frame();
        Assert.True(MyInput.g_KeyDown[0]);
        Assert.Equal(new Vector3(0, 0, -1), MyInput.g_CollisionPoint[0]);
        Assert.Same(box.GetComponent<BoxCollider>(), MyInput.g_CollisionHit[0].collider);

        Touches(Enumerable.Range(10, 6).Select(id => Finger(id, 100, 100)).ToArray());
        Frame();
        // There are only five slots. Finger 7 keeps slot 0 although it is absent this frame, 10 to
        // 13 fill the rest, and 14 and 15 are dropped.
        Assert.Equal(new[] { 7, 10, 11, 12, 13 }, MyInput.n_fingerIDs);
    }

    [Fact]
    public void ReleasedSlotIsFreedForANewFingerAndGoneFingerKeepsItsPoint()
    {
        InputObject();
        Begin();
        Touches(Finger(3, 100, 100), Finger(4, 200, 200));
        Frame();
        Touches(Finger(3, 100, 100, TouchPhase.Ended), Finger(4, 250, 260, TouchPhase.Moved));
        Frame();
        Assert.False(MyInput.g_KeyDown[0]);
        Assert.True(MyInput.g_KeyDrag[1]);

        Touches(Finger(5, 50, 50), Finger(3, 300, 300));
        Frame();
        // Finger 5 takes slot 0, which the ended finger freed. Finger 4 keeps slot 1 and its last
        // point although it is absent, the returning finger 3 takes slot 2, and -1 marks an empty
        // slot.
        Assert.Equal(new[] { 5, 4, 3, -1, -1 }, MyInput.n_fingerIDs);
        Assert.True(MyInput.g_KeyDown[0]);
        Assert.Equal(new Vector2(50, 50), MyInput.g_ScreenPoint[0]);
        Assert.Equal(new Vector2(250, 260), MyInput.g_ScreenPoint[1]);
    }

    [Fact]
    public void MouseRaysHitWhatIsUnderThePointerAndATouchEndsMouseUse()
    {
        MainCamera();
        GameObject box = Make("Box", 0, 2, 0);
        box.AddComponent<BoxCollider>().size = new Vector3(4, 4, 2);
        GameObject input = Make("Input");
        input.AddComponent<MyInput>();
        Begin();
        Input.mousePosition = new Vector3(480, 480, 0);
        input.SendMessage("OnMouseDown");
        Frame();
        Assert.Same(box.GetComponent<BoxCollider>(), MyInput.g_CollisionHit[0].collider);
        // The reported location is flipped in y: 640 − 480 = 160.
        Assert.Equal(new Vector2(480, 160), MyInput.GetInputLocation(0));

        input.SendMessage("OnMouseUp");
        Frame();
        Touches(Finger(4, 100, 100));
        Frame();
        // After the mouse is released a touch alone sets slot 0's point, so mouse use has ended.
        Assert.Equal(new Vector2(100, 100), MyInput.g_ScreenPoint[0]);
    }

    [Fact]
    public void CameraInputTracksADrag()
    {
        InputCamera();
        Begin();
        Touches(Finger(2, 100, 100));
        Frame();
        Touches(Finger(2, 130, 90, TouchPhase.Moved));
        Frame();
        Assert.True(MyInputCS.g_KeyDown[0] && MyInputCS.g_KeyDownPrev[0] && MyInputCS.g_KeyDrag[0]);
        Assert.Equal(new Vector2(130, 90), MyInputCS.GetInputLocation(0));
        // The difference is the previous point minus the current one: (100 − 130, 100 − 90).
        Assert.Equal(new Vector2(-30, -10), MyInputCS.GetInputLocationDiff(0));
    }

    [Fact]
    public void MouseMessagesDriveSlotZero()
    {
        GameObject cam = InputCamera();
        Begin();
        Input.mousePosition = new Vector3(100, 200, 0);
        cam.SendMessage("OnMouseDown");
        cam.SendMessage("OnMouseDrag");
        Frame();
        Assert.True(MyInputCS.g_KeyDown[0] && MyInputCS.g_KeyDrag[0]);
        // The mouse uses finger id 0 in slot 0, and here, unlike MyInput, the location comes back
        // unflipped.
        Assert.Equal(0, MyInputCS.n_fingerIDs[0]);
        Assert.Equal(new Vector2(100, 200), MyInputCS.GetInputLocation(0));

        cam.SendMessage("OnMouseUp");
        Frame();
        Assert.False(MyInputCS.g_KeyDown[0] || MyInputCS.g_KeyDrag[0]);

        Touches(Finger(1, 300, 400));
        Frame();
        Assert.Equal(new Vector2(300, 400), MyInputCS.GetInputLocation(0));
    }

    [Fact]
    public void WithNoTouchAndNoMouseEverySlotClears()
    {
        InputCamera();
        Begin();
        Touches(Finger(6, 100, 100), Finger(8, 200, 200, TouchPhase.Moved));
        Frame(2);
        Touches();
        Frame();
        Assert.All(new[] { MyInputCS.g_KeyDown, MyInputCS.g_KeyDownPrev, MyInputCS.g_KeyDrag }, a => Assert.DoesNotContain(true, a));
        Assert.All(MyInputCS.g_ScreenPoint, p => Assert.Equal(new Vector2(0, 0), p));
        // Flags and points clear, but slot 0 still holds finger 6's id.
        Assert.Equal(6, MyInputCS.n_fingerIDs[0]);
    }

    [Fact]
    public void LateInputRunsBeforeTheUpdate()
    {
        InputCamera();
        Begin();
        // Starting at true means the false below proves the hook ran, and that it saw slot 0
        // before the frame marked the touch as down.
        bool seenDown = true;
        MyInputBehavior.doLateInput = () => seenDown = MyInputCS.g_KeyDown[0];
        Touches(Finger(1, 100, 100));
        Frame();
        Assert.False(seenDown);
        Assert.True(MyInputCS.g_KeyDown[0]);
    }
}
