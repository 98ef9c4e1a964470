// Plain stand-in for the Unity engine: rendering, animation, audio and the immediate-mode GUI. Nothing is
// drawn, played or animated: fields hold what is set, and GUI keeps a list of the controls it was asked to draw.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;

        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Animation : Behaviour
    {
        // The clip the last cross-fade went to.
        public string playing;

        public void CrossFade(string animation, float fadeLength) { playing = animation; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class GUIText : Behaviour
    {
        public Vector2 pixelOffset;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
    }

    public static class GUI
    {
        // One control asked for: its kind, rect (top-left origin), text, picture and tint.
        public class Drawn
        {
            public string kind;
            public Rect position;
            public string text;
            public Texture2D image;
            public Color color;
        }

        public static Color color = new Color(1, 1, 1, 1);
        public static List<Drawn> drawn = new List<Drawn>();

        static void Add(string kind, Rect position, string text, Texture2D image)
        {
            drawn.Add(new Drawn { kind = kind, position = position, text = text, image = image, color = color });
        }

        // Clicks come from the scripts' own input code, so the controls report none.
        public static bool Button(Rect position, string text) { return Button(position, text, null); }
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Add("Button", position, text, style == null ? null : style.normal.background);
            return false;
        }

        public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, text, null); }
        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            Add("RepeatButton", position, text, style == null ? null : style.normal.background);
            return false;
        }

        public static void DrawTexture(Rect position, Texture2D image) { Add("DrawTexture", position, null, image); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            Add("BeginScrollView", position, null, null);
            return scrollPosition;
        }

        public static void EndScrollView() { Add("EndScrollView", new Rect(), null, null); }
    }
}
