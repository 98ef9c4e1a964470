/*
 * Exercises the camera scripts in the simulated scene: SmoothFollow chasing a turned car,
 * RotateCamAtOrigin orbiting and zooming under pinch, drag and mouse wheel, and CameraFollow
 * trailing a target. OrbitCamera and Drag wrap the set-up and the gestures, so each test only
 * places a target, feeds input, runs frames and compares the camera pose with worked values.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    /// <summary>
    /// Puts the orbit on the input camera so it reads that camera's touch slots, then runs 100
    /// frames so the camera has settled before a test measures it.
    /// </summary>
    RotateCamAtOrigin OrbitCamera(Transform target)
    {
        RotateCamAtOrigin orbit = InputCamera().AddComponent<RotateCamAtOrigin>();
        orbit.TargetLookAt = target;
        Begin();
        Frame(100);
        return orbit;
    }

    static float Range(RotateCamAtOrigin orbit)
    {
        return (orbit.transform.position - orbit.TargetLookAt.position).magnitude;
    }

    /// <summary>
    /// One finger starts at x 480 and moves step pixels on both axes each frame for five frames, 4
    /// × step in all. It then lifts and gets 100 frames to settle. The y argument picks the screen
    /// height where the gesture starts.
    /// </summary>
    static void Drag(float y, float step)
    {
        for (int i = 0; i < 5; i++)
        {
            Touches(Finger(0, 480 + step * i, y + step * i, i == 0 ? TouchPhase.Began : TouchPhase.Moved));
            Frame();
        }
        Touches();
        Frame(100);
    }

    [Fact]
    public void SmoothFollowSettlesBehindAndAboveTheTarget()
    {
        GameObject target = Make("Car");
        target.transform.Rotate(0, 90, 0);
        SmoothFollow follow = MainCamera(0, 5, -10).AddComponent<SmoothFollow>();
        follow.target = target.transform;
        Begin();
        Frame(300);
        // After the 90° turn the car faces +x, so behind and above it is (-10, 5, 0). Looking from
        // there to the origin gives (10, -5, 0) / √125 ≈ (0.894, -0.447, 0).
        Near(new Vector3(-10, 5, 0), follow.transform.position);
        Near(new Vector3(0.894f, -0.447f, 0), follow.transform.forward);
    }

    [Fact]
    public void CamerasWithNoTargetStayPut()
    {
        SmoothFollow follow = MainCamera(1, 2, 3).AddComponent<SmoothFollow>();
        RotateCamAtOrigin orbit = OrbitCamera(null);
        Assert.Equal(new Vector3(1, 2, 3), follow.transform.position);
        Assert.Equal(new Vector3(0, 0, 0), orbit.transform.position);
    }

    [Fact]
    public void PinchBringsTheOrbitCameraCloser()
    {
        RotateCamAtOrigin orbit = OrbitCamera(Make("Target").transform);
        Assert.Equal(5, Range(orbit), 2);
        for (int i = 0; i < 2; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            // The fingers start 160 pixels apart and are 170 apart on the second frame, and the
            // range is expected to drop from 5 to 4.
            Touches(Finger(0, 400 - 5 * i, 320, phase), Finger(1, 560 + 5 * i, 320, phase));
            Frame();
        }
        Touches();
        Frame(100);
        Assert.Equal(4, Range(orbit), 2);
    }

    [Fact]
    public void DragOrbitsOnlyInsideTheScreenBand()
    {
        RotateCamAtOrigin orbit = OrbitCamera(Make("Target").transform);
        Vector3 start = orbit.transform.position;
        Drag(600, 2);
        Drag(100, 2);
        Assert.Equal(start, orbit.transform.position);
        Drag(300, -2);
        Near(Quaternion.Euler(50, -40, 0) * new Vector3(0, 0, -5), orbit.transform.position);
    }

    [Fact]
    public void MouseWheelZoomsWithinTheDistanceLimits()
    {
        RotateCamAtOrigin orbit = OrbitCamera(Make("Target").transform);
        Input.axes["Mouse ScrollWheel"] = 0.2f;
        Frame();
        // After one large scroll, a small steady scroll for 100 frames is expected to leave the
        // range at 4. The large negative scroll below is expected to stop at 10.
        Input.axes["Mouse ScrollWheel"] = 0.005f;
        Frame(100);
        Assert.Equal(4, Range(orbit), 2);

        Input.axes["Mouse ScrollWheel"] = -2;
        Frame(100);
        Assert.Equal(10, Range(orbit), 2);
        // Clearing the axes stops the zoom, so the drag below turns the camera at a range of 10.
        Input.axes.Clear();
        Drag(200, 30);
        Near(Quaternion.Euler(-40, 600, 0) * new Vector3(0, 0, -10), orbit.transform.position);
    }

    [Fact]
    public void CameraFollowAveragesTenFramesBehindAndAbove()
    {
        GameObject target = Make("Car", 0, 0, 10);
        // CameraFollow takes its target and ready flag from static fields, so they are set before
        // the component is added.
        CameraFollow.trans = target.transform;
        CameraFollow.bReady = true;
        CameraFollow follow = Make("Follow").AddComponent<CameraFollow>();
        Begin();
        Frame();
        Near(new Vector3(0, 0.5f, -0.5f), follow.transform.position);
        Frame(9);
        Near(new Vector3(0, 0.5f, 8.5f), follow.transform.position);
        Assert.Equal(10, follow.transform.eulerAngles.x, 3);
    }
}
