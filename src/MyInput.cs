/*
 * Tracks up to g_MaxInputs pointers (the mouse in slot 0 or touches matched to slots by finger id)
 * in static arrays that any script can read. Each frame Update copies the current state into the
 * Prev arrays, frees slots released last frame, and lets CheckInput set down and drag flags from
 * touch phases or mouse buttons. It then gives each slot a screen point and, by raycasting from
 * Camera.main, the world point of the hit. Start must run before Update or the static getters,
 * since it creates every array.
 */
using System;
using UnityEngine;

[Serializable]
public class MyInput : MonoBehaviour
{
    /// <summary>
    /// Set this before Start runs: the arrays are sized once there, and every loop reads the
    /// current value.
    /// </summary>
    [NonSerialized] public static int g_MaxInputs = 5;
    [NonSerialized] public static bool g_CollectDataOnCollision = true;

    
    [NonSerialized] public static bool[] g_KeyDown;
    [NonSerialized] public static bool[] g_KeyDownPrev;
    [NonSerialized] public static bool[] g_KeyDrag;
    [NonSerialized] public static Ray[] g_Ray;
    [NonSerialized] public static Vector2[] g_ScreenPoint;
    [NonSerialized] public static Vector2[] g_ScreenPointPrev;
    [NonSerialized] public static Vector3[] g_CollisionPoint;
    [NonSerialized] public static RaycastHit[] g_CollisionHit;
    [NonSerialized] public static bool b_usingMouse;
    /// <summary>
    /// -1 marks a free slot; the mouse always claims slot 0 with id 0.
    /// </summary>
    [NonSerialized] public static int[] n_fingerIDs;

    public virtual void Awake()
    {
        // Keeps this object, and so the per-frame updates of the shared arrays, alive across scene
        // loads.
        UnityEngine.Object.DontDestroyOnLoad(this);
    }

    public virtual void Start()
    {
        // Every array gets the same length, so any slot index below g_MaxInputs is valid in all of
        // them.
        g_KeyDown = new bool[g_MaxInputs];
        g_KeyDownPrev = new bool[g_MaxInputs];
        g_KeyDrag = new bool[g_MaxInputs];
        g_Ray = new Ray[g_MaxInputs];
        g_ScreenPoint = new Vector2[g_MaxInputs];
        g_ScreenPointPrev = new Vector2[g_MaxInputs];
        g_CollisionPoint = new Vector3[g_MaxInputs];
        g_CollisionHit = new RaycastHit[g_MaxInputs];
        n_fingerIDs = new int[g_MaxInputs];
        for (int i = 0; i < g_MaxInputs; i++)
        {
            g_KeyDown[i] = false;
            g_KeyDownPrev[i] = false;
            g_KeyDrag[i] = false;
            g_ScreenPoint[i] = new Vector2(0, 0);
            g_CollisionPoint[i] = new Vector3(0, 0, 0);
            n_fingerIDs[i] = -1;
        }
    }

    /// <summary>
    /// Unity calls these three only for presses on this object's own collider, while
    /// CheckMouseInput sees the button anywhere on screen.
    /// </summary>
    public virtual void OnMouseDown()
    {
        g_KeyDown[0] = true;
        b_usingMouse = true;
        n_fingerIDs[0] = 0;
    }

    public virtual void OnMouseDrag()
    {
        g_KeyDrag[0] = true;
    }

    public virtual void OnMouseUp()
    {
        g_KeyDown[0] = false;
        g_KeyDrag[0] = false;
    }
    
    public virtual void Update()
    {
        // Prev values are saved before CheckInput runs, so they hold last frame's state while the
        // current arrays get this frame's.
        for (int i = 0; i < g_MaxInputs; i++)
        {
            g_KeyDownPrev[i] = g_KeyDown[i];
            g_ScreenPointPrev[i] = g_ScreenPoint[i];
            // A slot that was up through last frame frees its finger id for a new touch; MyButton
            // has already seen its release then.
            if (!g_KeyDown[i]) n_fingerIDs[i] = -1;
        }
        CheckInput();
        for (int i = 0; i < g_MaxInputs; i++) CollectData(i);
    }

    /// <summary>
    /// Only slot 0 is touched. The release is handled before the held check, so on a frame with
    /// button up, GetMouseButton is false and drag stays cleared.
    /// </summary>
    public virtual void CheckMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            b_usingMouse = true;
            g_KeyDown[0] = true;
            n_fingerIDs[0] = 0;
        }
        if (b_usingMouse)
        {
            if (Input.GetMouseButtonUp(0))
            {
                g_KeyDown[0] = false;
                g_KeyDrag[0] = false;
            }
            if (Input.GetMouseButton(0)) g_KeyDrag[0] = true;
        }
    }

    public virtual void CheckInput()
    {
        int touchCount = Input.touchCount;
        // A touch ends mouse use, so touches are tracked again after a mouse press, including one
        // simulated from a touch.
        if (touchCount > 0) b_usingMouse = false;
        // Touches beyond the first g_MaxInputs in Unity's list are never examined. Down runs
        // before end, so a touch that begins and ends in one frame claims a slot and releases it
        // at once.
        for (int i = 0; i < touchCount && i < g_MaxInputs; i++)
        {
            CheckTouchDown(i);
            CheckTouchMove(i);
            CheckTouchEnded(i);
        }
        
        // Clears every slot only when no touch is active and the mouse is not in use; b_usingMouse
        // stays set until a touch arrives.
        if (!b_usingMouse && Input.touchCount == 0)
        {
            for (int i = 0; i < g_MaxInputs; i++)
            {
                g_KeyDown[i] = false;
                g_KeyDownPrev[i] = false;
                g_KeyDrag[i] = false;
                g_ScreenPoint[i] = new Vector2(0, 0);
                g_CollisionPoint[i] = new Vector3(0, 0, 0);
            }
        }
    }
    
    /// <summary>
    /// Moved starts a drag and Stationary ends it for the slot holding this finger. Other phases
    /// leave the flag unchanged.
    /// </summary>
    public virtual void CheckTouchMove(int i)
    {
        Touch t = Input.GetTouch(i);
        int j = 0;
        if (t.phase == TouchPhase.Moved)
        {
            for (j = 0; j < g_MaxInputs; j++)
            {
                if (t.fingerId == n_fingerIDs[j])
                {
                    g_KeyDrag[j] = true;
                }
            }
        }
        else if (t.phase == TouchPhase.Stationary)
        {
            for (j = 0; j < g_MaxInputs; j++)
            {
                if (t.fingerId == n_fingerIDs[j])
                {
                    g_KeyDrag[j] = false;
                }
            }
        }
    }

    public virtual void CheckTouchDown(int i)
    {
        // Takes the first slot that is free or already holds this finger id. Example: slots 0 and
        // 1 hold fingers 3 and 7, so a new finger 9 lands in slot 2. With every slot busy the
        // touch is dropped.
        if (Input.GetTouch(i).phase == TouchPhase.Began)
        {
            for (int j = 0; j < g_MaxInputs; j++)
            {
                if (g_KeyDown[j] || n_fingerIDs[j] != -1)
                    if (n_fingerIDs[j] != Input.GetTouch(i).fingerId)
                        continue;

                g_KeyDown[j] = true;
                n_fingerIDs[j] = Input.GetTouch(i).fingerId;
                break;
            }
        }
    }

    /// <summary>
    /// Clears down and drag but keeps the finger id; Update frees the id on the next frame.
    /// </summary>
    public virtual void CheckTouchEnded(int i)
    {
        Touch t = Input.GetTouch(i);
        if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
        {
            for (int j = 0; j < g_MaxInputs; j++)
            {
                if (t.fingerId == n_fingerIDs[j])
                {
                    g_KeyDown[j] = false;
                    g_KeyDrag[j] = false;
                }
            }
        }
    }

    /// <summary>
    /// Maps a slot to that finger's index in this frame's touch list, since the list order changes
    /// as touches come and go. -666 means the finger is not on screen, as with a free slot holding
    /// -1.
    /// </summary>
    public virtual int FindInputIndexGivenArrayID(int i)
    {
        int i_fingerID = n_fingerIDs[i];
        for (int x = 0; x < Input.touchCount; x++)
            if (Input.GetTouch(x).fingerId == i_fingerID)
                return x;
        return -666;
    }
    
    public virtual void SetScreenPoint(int i)
    {
        if (!b_usingMouse)
        {
            int inputIndex = FindInputIndexGivenArrayID(i);
            // When the finger is gone, the slot keeps its last known point.
            if (inputIndex != -666)
            {
                g_ScreenPoint[i] = Input.GetTouch(inputIndex).position;
            }
        }
        else
        {
            // Stored as Unity reports it, origin bottom-left like the touch positions, so the
            // raycast in CollectData hits the point under the mouse.
            g_ScreenPoint[i] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
    }

    public static Vector2 GetInputLocation(object ind)
    {
        // Flips y for mouse and touch alike, both stored bottom-left, so y counts from the top.
        // Example: height 800, touch y 100 is stored as 100 and returned as 700.
        return b_usingMouse
            ? new Vector2(
                g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].x,
                UnityEngine.Screen.height - g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].y)
            : new Vector2(
                g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].x,
                UnityEngine.Screen.height - g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].y);
    }

    /// <summary>
    /// Returns previous x minus current x and current y minus previous y. Example: x moving 100 to
    /// 130 and y 200 to 250 gives (-30, 50).
    /// </summary>
    public static Vector2 GetInputLocationDiff(object ind)
    {
        if (b_usingMouse)
        {
            return new Vector2(
                g_ScreenPointPrev[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].x - g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].x, 
                UnityEngine.Screen.height - g_ScreenPointPrev[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].y - (UnityEngine.Screen.height - g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].y));
        }
        else
        {
            // The two Screen.height terms cancel, so this works out to current y minus previous y,
            // as in the mouse branch.
            return new Vector2(
                g_ScreenPointPrev[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].x - g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].x, 
                UnityEngine.Screen.height - g_ScreenPointPrev[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].y - (UnityEngine.Screen.height - g_ScreenPoint[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(ind)].y));
        }
    }
    
    /// <summary>
    /// Needs Camera.main; it is used whenever a ray is cast.
    /// </summary>
    public virtual void CollectData(int i)
    {
        SetScreenPoint(i);
        RaycastHit h = new RaycastHit();
        
        // When set, only slots held down are raycast. Otherwise every slot is cast every frame,
        // including idle slots at (0, 0).
        if (g_CollectDataOnCollision)
        {
            if (g_KeyDown[i])
            {
                g_Ray[i] = Camera.main.ScreenPointToRay(new Vector3(g_ScreenPoint[i].x, g_ScreenPoint[i].y, .1f));
                // A hit counts only if its collider carries this object's tag. On a miss the slot
                // keeps its last collision point and hit.
                if (Physics.Raycast(g_Ray[i], out h) && h.collider.gameObject.tag == gameObject.tag)
                {
                    g_CollisionPoint[i] = h.point;
                    g_CollisionHit[i] = h;
                }
            }
        }
        else
        {
            g_Ray[i] = Camera.main.ScreenPointToRay(new Vector3(g_ScreenPoint[i].x, g_ScreenPoint[i].y, .1f));
            if (Physics.Raycast(g_Ray[i], out h) && h.collider.gameObject.tag == gameObject.tag)
            {
                g_CollisionPoint[i] = h.point;
                g_CollisionHit[i] = h;
            }   
        }
    }
    
    public virtual void Main()
    {
    }
}
