// Plain stand-in for the Unity engine: the device. The host (the example or a test) sets the touches, the
// mouse, the tilt, the axes, the screen size and the frame time; the scripts read them as the engine gives them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        // Screen pixels, origin bottom-left.
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public Vector3 userAcceleration;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouseButton;
        public static bool mouseButtonDown;
        public static bool mouseButtonUp;
        public static Vector3 acceleration;
        public static Gyroscope gyro = new Gyroscope();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
    }

    public static class PlayerPrefs
    {
        public static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : 0;
        }
    }
}
