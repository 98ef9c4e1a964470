using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    RotateCamAtOrigin OrbitCamera(Transform target)
    {
        GameObject cam = Make("Orbit");
        cam.AddComponent<MyInputBehavior>().cam = cam.AddComponent<Camera>();
        RotateCamAtOrigin orbit = cam.AddComponent<RotateCamAtOrigin>();
        orbit.TargetLookAt = target;
        return orbit;
    }

    static float Range(RotateCamAtOrigin orbit)
    {
        return (orbit.transform.position - orbit.TargetLookAt.position).magnitude;
    }

    [Fact]
    public void PinchBringsTheOrbitCameraCloser()
    {
        RotateCamAtOrigin orbit = OrbitCamera(Make("Target").transform);
        Begin();
        Frame(100);
        Assert.Equal(5, Range(orbit), 2);

        for (int i = 0; i < 5; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            Touches(Finger(0, 400 - 10 * i, 320, phase), Finger(1, 560 + 10 * i, 320, phase));
            Frame();
        }
        Touches();
        Frame(100);
        Assert.Equal(3, Range(orbit), 2);
    }
}
