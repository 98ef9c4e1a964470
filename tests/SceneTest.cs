// Shared set-up: each test starts a fresh scene with the device at rest, and plays the engine's part.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        GameObject.all.Clear();
        Input.touches = new Touch[0];
        Input.acceleration = new Vector3();
        Input.axes.Clear();
        GUI.drawn.Clear();
        GUI.color = new Color(1, 1, 1, 1);
        MyInput.b_usingMouse = false;
        MyInputCS.b_usingMouse = false;
        MyInputBehavior.doLateInput = null;
        Screen.width = 960;
        Screen.height = 640;
        Time.deltaTime = 0.02f;
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    protected static GameObject MainCamera(float x = 0, float y = 0, float z = -10)
    {
        GameObject cam = Make("Main Camera", x, y, z);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    // The device's tracked input for the buttons: the main camera and the MyInput object.
    protected static void InputObject()
    {
        MainCamera();
        Make("Input").AddComponent<MyInput>();
    }

    // The camera scripts' input: MyInputBehavior on a camera of its own.
    protected static GameObject InputCamera()
    {
        GameObject cam = Make("Input Camera");
        cam.AddComponent<MyInputBehavior>().cam = cam.AddComponent<Camera>();
        return cam;
    }

    protected static void Send(string message)
    {
        foreach (GameObject g in GameObject.all.ToArray()) g.SendMessage(message);
    }

    protected static void Begin()
    {
        Send("Awake");
        Send("Start");
    }

    protected static void Frame(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Send("FixedUpdate");
            Send("Update");
            Send("LateUpdate");
            GUI.drawn.Clear();
            Send("OnGUI");
        }
    }

    protected static Touch Finger(int id, float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
    }

    protected static void Touches(params Touch[] touches)
    {
        Input.touches = touches;
    }

    // One finger at a GUI point (origin top-left) for a frame.
    protected static void TouchAt(float x, float guiY, TouchPhase phase, int id = 0)
    {
        Touches(Finger(id, x, Screen.height - guiY, phase));
        Frame();
    }

    // Down, held for some frames, then lifted, at a GUI point.
    protected static void Tap(float x, float guiY, int heldFrames = 0, int id = 0)
    {
        TouchAt(x, guiY, TouchPhase.Began, id);
        for (int i = 0; i < heldFrames; i++) TouchAt(x, guiY, TouchPhase.Stationary, id);
        TouchAt(x, guiY, TouchPhase.Ended, id);
        Touches();
        Frame();
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, expected + " ~ " + actual);
    }
}
