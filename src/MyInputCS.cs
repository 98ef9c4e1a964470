using UnityEngine;

/// <summary>
/// Static input state for up to g_MaxInputs slots. Start must run before Update or any getter,
/// because it allocates every array.
/// </summary>
public class MyInputCS {
	
	public static int g_MaxInputs = 5;
	public static bool g_CollectDataOnCollision = true;	
	
	// Input Values //
	public static bool[]	g_KeyDown;
	public static bool[]	g_KeyDownPrev;
	public static bool[]	g_KeyDrag;
	public static Ray[]		g_Ray;
	public static Vector2[]	g_ScreenPoint;
	public static Vector2[]	g_ScreenPointPrev;
	public static Vector3[] g_CollisionPoint;
	public static RaycastHit[] g_CollisionHit;
	
	public static Camera thisCamera = null;
	
	public static bool b_usingMouse = false;
	/// <summary>
	/// Finger id bound to each slot. -1 means no finger holds the slot. The mouse uses slot 0 with
	/// id 0.
	/// </summary>
	public static int[]	n_fingerIDs;

	public static void SetCamera (Camera cam) {
		thisCamera = cam;
	}

	public static void Awake () {
		thisCamera = Camera.main;
	}
	
	// Use this for initialization
	public static void Start () {
		g_KeyDown		=	new bool[g_MaxInputs];
		g_KeyDownPrev	=	new bool[g_MaxInputs];
		g_KeyDrag		=	new bool[g_MaxInputs];
		g_Ray 			=	new Ray[g_MaxInputs];
		g_ScreenPoint 	=	new Vector2[g_MaxInputs];
		g_ScreenPointPrev =	new Vector2[g_MaxInputs];
		g_CollisionPoint = 	new Vector3[g_MaxInputs];
		g_CollisionHit	=	new RaycastHit[g_MaxInputs];
		n_fingerIDs 	=	new int[g_MaxInputs];
		
		for (int i = 0; i < g_MaxInputs; i++) {
			g_KeyDown[i] = false;
			g_KeyDownPrev[i] = false;
			g_KeyDrag[i] = false;
			g_ScreenPoint[i] = new Vector2(0,0);
			g_CollisionPoint[i] = new Vector3(0,0,0);
			n_fingerIDs[i] = -1;
		}
	}

	// mouse can only be index 0
	public static void OnMouseDown() {
		g_KeyDown[0] = true;
		b_usingMouse = true;
		n_fingerIDs[0] = 0;	
	}

	public static void OnMouseDrag() {
		g_KeyDrag[0] = true;
	}

	public static void OnMouseUp() {
		g_KeyDown[0] = false;
		g_KeyDrag[0] = false;
	}

	public static void Update () {
		// Save Old Variables
		for (int i = 0; i < g_MaxInputs; i++) {
			// Copied before CheckInput, so the Prev arrays hold last frame's state and the current
			// arrays hold this frame's.
			g_KeyDownPrev[i] = g_KeyDown[i];
			g_ScreenPointPrev[i] = g_ScreenPoint[i];
			// A slot that was up through last frame frees its finger id for a new touch.
			if (!g_KeyDown[i]) n_fingerIDs[i] = -1;
		}
		// Check Input
		CheckInput();
		
		// Collect Data
		for (int i = 0; i < g_MaxInputs; i++) {
			CollectData(i);
		}
		
	}
	
	// Checks for mouse input
	private static void CheckMouseInput() {
		
		if (Input.GetMouseButtonDown(0)) {
			b_usingMouse = true;
			g_KeyDown[0] = true;
			n_fingerIDs[0] = 0;
		}
		
		if (b_usingMouse) {
			if (Input.GetMouseButtonUp(0)) {
				g_KeyDown[0] = false;
				g_KeyDrag[0] = false;
			}
			
			if (Input.GetMouseButton(0)) {
				g_KeyDrag[0] = true;
			}
		}
	}
	
	// checks for touch input
	private static void CheckInput() {
		// A touch ends mouse use, so touches are tracked again after a mouse press, including one
		// simulated from a touch.
		if (Input.touchCount > 0) b_usingMouse = false;
		// Cycle through Touches
		for (int i = 0; (i < Input.touchCount) && (i < g_MaxInputs); i++) {
			// Touches beyond g_MaxInputs are ignored. Each touch is checked for begin, then move,
			// then end.
			CheckTouchDown(i);
			CheckTouchMove(i);
			CheckTouchEnded(i);
		}
		
		
		// With no mouse and no touches, every slot is cleared, including the previous-frame state.
		// Finger ids are freed at the next Update.
		if (!b_usingMouse && Input.touchCount == 0) {
			for (int i = 0; i < g_MaxInputs; i++) {
				g_KeyDown[i] = false;
				g_KeyDownPrev[i] = false;
				g_KeyDrag[i] = false;
				g_ScreenPoint[i] = new Vector2(0,0);
				g_CollisionPoint[i] = new Vector3(0,0,0);
			}
		}
	}
	
	// Checks for Touch Movement
	private static void CheckTouchMove(int i) {
		Touch c = Input.GetTouch(i);
		
		int index = 0;
		if (c.phase == TouchPhase.Moved) {
			for (index = 0; index < g_MaxInputs; index++) {
				if (c.fingerId == n_fingerIDs[index]) {
					g_KeyDrag[index] = true;
				}
			}
		} else if (c.phase == TouchPhase.Stationary) {
			for (index = 0; index < g_MaxInputs; index++) {
				if (c.fingerId == n_fingerIDs[index]) {
					g_KeyDrag[index] = false;
				}
			}
		}
	}
	
	// Checks for Touch Down
	private static void CheckTouchDown(int i) {
		
		if (Input.GetTouch(i).phase == TouchPhase.Began) {
			for (int j = 0; j < g_MaxInputs; j++) {
				// The first match wins: a slot with no finger, or the slot already holding this
				// fingerId.
				if ((!g_KeyDown[j] && n_fingerIDs[j] == -1) || n_fingerIDs[j] == Input.GetTouch(i).fingerId) {
					g_KeyDown[j] = true;
					n_fingerIDs[j] = Input.GetTouch(i).fingerId;
					break;
				}
			}
		}
		
	}
	
	// Checks for Touch Ended
	private static void CheckTouchEnded(int i) {
		Touch c = Input.GetTouch(i);
		if (c.phase == TouchPhase.Ended || c.phase == TouchPhase.Canceled) {
			for (int j = 0; j < g_MaxInputs; j++) {
				// A release clears the flags; the finger id stays bound until the next Update.
				if (c.fingerId == n_fingerIDs[j]) { 
					g_KeyDown[j] = false;
					g_KeyDrag[j] = false;
				}
			}	
		}
	}

	

	// Pass input array id, returns int id of touch
	private static int FindInputIndexGivenArrayID(int i) {
		int current_finger_id = n_fingerIDs[i];
		
		// Returns the position in Input's current touch list, or -666 when that finger is no
		// longer touching.
		for (int index = 0; index < Input.touchCount; index++) {
			Touch c = Input.GetTouch(index);
			if (c.fingerId == current_finger_id) {
				return index;
			}
		}
		
		return -666;
	}
	
			
	// sets the screen point of the desired input
	private static void SetScreenPoint(int i) {
		if (!b_usingMouse) {
			int index = FindInputIndexGivenArrayID(i);
			// If the finger is gone, the slot keeps its last position.
			if (index != -666) {
			// find right input array index, set correct screen point
				g_ScreenPoint[i] = Input.GetTouch(index).position;
			}
		} 
		else {
			// CollectData runs for every slot, so while b_usingMouse is set, all slots take the
			// mouse position.
			g_ScreenPoint[i] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
	
	// Pass input Id, returns Vector2 screen point of the input
	public static Vector2 GetInputLocation (int ind) {
		if (!b_usingMouse) 
		{
			return new Vector2(g_ScreenPoint[ind].x, g_ScreenPoint[ind].y);
		}
		
		return new Vector2(g_ScreenPoint[ind].x, g_ScreenPoint[ind].y);
	}
	
	// returns screen point diff for current and previous frame
	public static Vector2 GetInputLocationDiff (int ind) {
		if (!b_usingMouse) {
			// Screen.height cancels, so this is (prev.x - cur.x, cur.y - prev.y). For example,
			// prev (100,200) and cur (110,180) give (-10,-20).
			return new Vector2(
				g_ScreenPointPrev[ind].x - g_ScreenPoint[ind].x, 
				(Screen.height - g_ScreenPointPrev[ind].y) - (Screen.height - g_ScreenPoint[ind].y));
		}
		return new Vector2(
				g_ScreenPointPrev[ind].x - g_ScreenPoint[ind].x, 
				(Screen.height - g_ScreenPointPrev[ind].y) - (Screen.height - g_ScreenPoint[ind].y));
	}
	
	// Gathers Screen Related Data about the touch
	private static void CollectData (int i) {
		SetScreenPoint(i);
	}
	
}
