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
}
