using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
    [Fact]
    public void TouchOnTaggedBoxRecordsHitAndSixthTouchIsIgnored()
    {
        GameObject cam = Make("Camera", 0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject box = Make("Box");
        box.tag = "Board";
        box.AddComponent<BoxCollider>().size = new Vector3(4, 4, 2);
        GameObject input = Make("Input");
        input.tag = "Board";
        input.AddComponent<MyInput>();
        Begin();

        Touches(Finger(7, 480, 320));
        Frame();
        Assert.True(MyInput.g_KeyDown[0]);
        Assert.Equal(new Vector3(0, 0, -1), MyInput.g_CollisionPoint[0]);
        Assert.Same(box.GetComponent<BoxCollider>(), MyInput.g_CollisionHit[0].collider);

        Touches(Enumerable.Range(10, 6).Select(id => Finger(id, 100, 100)).ToArray());
        Frame();
        Assert.Equal(new[] { 7, 10, 11, 12, 13 }, MyInput.n_fingerIDs);
    }
}
