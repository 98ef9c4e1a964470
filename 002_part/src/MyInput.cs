/*
 * Turns mouse and touch input into per-slot state in static arrays of g_MaxInputs entries, which
 * other classes such as MyButton read directly. Each Update first copies the current down flags
 * and screen points into the Prev arrays. CheckInput then updates the down and drag flags from
 * touches, and CollectData stores each slot's screen point. After Update, comparing g_KeyDown with
 * g_KeyDownPrev shows the presses and releases made this frame. Slot 0 doubles as the mouse slot,
 * and once b_usingMouse is set, every slot reads the mouse position.
 */
using UnityEngine;

[System.Serializable]
public class MyInput : MonoBehaviour
{
    /// <summary>
    /// Every array is allocated with this length in Start, and every loop runs to it, so raising it
    /// after Start makes the loops index past the arrays' ends.
    /// </summary>
    static public int g_MaxInputs = 5;
    static public bool[] g_KeyDown;
    static public bool[] g_KeyDownPrev;
    static public bool[] g_KeyDrag;
    static public Ray[] g_Ray;
    static public Vector2[] g_ScreenPoint;
    static public Vector2[] g_ScreenPointPrev;
    static public Vector3[] g_CollisionPoint;
    static public RaycastHit[] g_CollisionHit;
    static public bool g_CollectDataOnCollision = true;
    /// <summary>
    /// Set by the mouse handlers and never cleared in this class; while true, CheckInput skips its
    /// idle reset and SetScreenPoint reads the mouse instead of touches.
    /// </summary>
    static public bool b_usingMouse = false;
    /// <summary>
    /// Holds the finger id bound to each slot, -1 for a slot never used; an ended touch keeps its
    /// id, so the same finger id comes back to the same slot.
    /// </summary>
    static public int[] n_fingerIDs;

    public virtual void Awake()
    {
        // Keeps the object across scene loads; the static arrays outlive it anyway, and another
        // instance's Start would reallocate them and reset every slot.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The arrays are null until this runs, so indexing them earlier throws.
    /// </summary>
    public virtual void Start()
    {

        // array init code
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
            // -1 marks a slot as free for CheckTouchDown.
            n_fingerIDs[i] = -1;
        }
    }

    /// <summary>
    /// Unity calls these mouse handlers only for presses on this object's collider; they drive slot
    /// 0, give it finger id 0 and switch to mouse mode.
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
        // A release clears both flags, so a drag never outlives its press.
        g_KeyDown[0] = false;
        g_KeyDrag[0] = false;
    }

    public virtual void Update()
    {
        for (int i = 0; i < g_MaxInputs; i++)
        {
            g_KeyDownPrev[i] = g_KeyDown[i];
            g_ScreenPointPrev[i] = g_ScreenPoint[i];
        }

        CheckInput();

        for (int i = 0; i < g_MaxInputs; i++)
        {
            CollectData(i);
        }
    }

    /// <summary>
    /// Polls the left button instead of waiting for collider events: a press anywhere switches to
    /// mouse mode on slot 0, after which the up event clears slot 0 and holding the button marks a
    /// drag.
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
            if (Input.GetMouseButton(0))
            {
                g_KeyDrag[0] = true;
            }
        }
    }

    public virtual void CheckInput()
    {
        // Touch index i is only the position in Unity's current touch list; the three checks map
        // it to a slot through finger ids, and touches beyond g_MaxInputs are ignored.
        for (int i = 0; i < Input.touchCount && i < g_MaxInputs; i++)
        {
            CheckTouchDown(i);
            CheckTouchMove(i);
            CheckTouchEnded(i);
        }

        // With no touches and no mouse mode, every slot's flags and points are zeroed but finger
        // ids are kept; clearing g_KeyDownPrev too means a slot still marked down shows no release
        // edge this frame.
        if (b_usingMouse == false && Input.touchCount == 0)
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

    public virtual void CheckTouchMove(int i)
    {
        // Moved sets the drag flag and Stationary clears it; other phases leave it as it was.
        Touch touch = Input.GetTouch(i);
        int j = 0;

        if (touch.phase == TouchPhase.Moved)
        {
            for (j = 0; j < g_MaxInputs; j++)
            {
                if (touch.fingerId == n_fingerIDs[j])
                {
                    g_KeyDrag[j] = true;
                }
            }
        }
        else if (touch.phase == TouchPhase.Stationary)
        {
            for (j = 0; j < g_MaxInputs; j++)
            {
                if (touch.fingerId == n_fingerIDs[j])
                {
                    g_KeyDrag[j] = false;
                }
            }
        }
    }

    public virtual void CheckTouchDown(int i)
    {
        if (Input.GetTouch(i).phase == TouchPhase.Began)
        {
            int j = 0;
            for (j = 0; j < g_MaxInputs; j++)
            {
                // && binds tighter than ||, so a slot is taken when it is free (not down and id
                // -1) or already holds this finger id; the first such slot wins, and if none
                // matches the touch is not recorded.
                if (g_KeyDown[j] == false && n_fingerIDs[j] == -1 || n_fingerIDs[j] == Input.GetTouch(i).fingerId)
                {
                    g_KeyDown[j] = true;
                    n_fingerIDs[j] = Input.GetTouch(i).fingerId;
                    break;
                }
            }
        }
    }

    public virtual void CheckTouchEnded(int i)
    {
        Touch touch = Input.GetTouch(i);
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            int j = 0;
            for (j = 0; j < g_MaxInputs; j++)
            {
                // Clears the flags but leaves the finger id bound to the slot.
                if (touch.fingerId == n_fingerIDs[j])
                {
                    g_KeyDown[j] = false;
                    g_KeyDrag[j] = false;
                }
            }
        }
    }

    // Find the linear array index (input index) of a fingerId element.

    // Linear array index:
    // Given the user touches the screen with three fingers in that order.
    // Linear array index of each touch event: 	<0, 1, 2>
    // Fingers #20, #14, and #71 respectively.

    // Use:
    // When the user releases a finger, in iOS the linear array of touch event information is buffered but
    // does NOT get updated. Each touch input index is expected to match the array 
    // index of n_fingerIDs. This function solves this issue.

    // example output: <14, 20, 71> 
    // For touch event #1, input index: 0 <-> fingerIDs[0] == 14
    // For touch event #2, input index: 1 <-> fingerIDs[1] == 20
    // For touch event #3, input index: 2 <-> fingerIDs[2] == 71

    public virtual int FindInputIndexGivenArrayID(int i)
    {
        // Maps slot i back to a touch index by matching finger ids, since touch indices shift as
        // fingers lift; -666 means no current touch carries the slot's id.
        int someFingerID = n_fingerIDs[i];
        int j = 0;
        for (j = 0; j < Input.touchCount; j++)
        {
            if (Input.GetTouch(j).fingerId == someFingerID)
            {
                return j;
            }
        }
        return -666;
    }

    public virtual void SetScreenPoint(int i)
    {
        if (b_usingMouse == false)
        {
            int inputIndex = FindInputIndexGivenArrayID(i);
            // Without a match the slot keeps its last point.
            if (inputIndex != -666)
            {
                g_ScreenPoint[i] = Input.GetTouch(inputIndex).position;
            }
        }
        else
        {
            // Mouse y is flipped to a top-left origin here, while touch points stay as Unity
            // reports them; GetInputLocation evens this out. With Screen.height 640 and mouse y
            // 100, the stored y is 540.
            g_ScreenPoint[i] = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        }
    }

    // Useful functions

    static public Vector2 GetInputLocation(object ind)
    {

        // Both branches return top-left-origin points: a touch stored at y 100 on a 640-high
        // screen also gives 540. Unboxing ind needs a boxed int, and any other type throws
        // InvalidCastException.
        if (b_usingMouse)
        {
            return new Vector2(g_ScreenPoint[(System.Int32)ind].x, g_ScreenPoint[(System.Int32)ind].y);
        }
        else
        {
            return new Vector2(g_ScreenPoint[(System.Int32)ind].x, Screen.height - g_ScreenPoint[(System.Int32)ind].y);
        }
    }

    static public Vector2 GetInputLocationDiff(object ind)
    {

        // Gives previous minus current in top-left coordinates on both axes: moving from x 300 to
        // 320 gives x -20. In the touch branch the Screen.height terms cancel, leaving current raw
        // y minus previous raw y, which is the same difference.
        if (b_usingMouse)
        {
            return new Vector2(g_ScreenPointPrev[(System.Int32)ind].x - g_ScreenPoint[(System.Int32)ind].x, g_ScreenPointPrev[(System.Int32)ind].y - g_ScreenPoint[(System.Int32)ind].y);
        }
        else
        {
            return new Vector2(g_ScreenPointPrev[(System.Int32)ind].x - g_ScreenPoint[(System.Int32)ind].x, Screen.height - g_ScreenPointPrev[(System.Int32)ind].y - (Screen.height - g_ScreenPoint[(System.Int32)ind].y));
        }
    }

    public virtual void CollectData(int i)
    {
        SetScreenPoint(i);
    }

    public void Main()
    {

    }
}
