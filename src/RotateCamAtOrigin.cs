using UnityEngine;

[System.Serializable]
public class RotateCamAtOrigin : MonoBehaviour{
	public		Transform			TargetLookAt;			// Reference to the player obj
	public		float				Distance = 5f;			// Distance from cam to player
	public		float				DistanceMin = 3f;		// Closest cam can get
	public		float				DistanceMax = 10f;		// Furthest
	private		float				mouseX;					// Accumulated x movement
	private		float				mouseY;					// Accumulated y movement
	private		float				startingDistance;		// Used to reset the distance when we reset the camera
	private		float				desiredDistance;		// Used for smooth distance interpolation
	public		float				X_MouseSensitivity = 5f;
	public		float				Y_MouseSensitivity = 5f;	// Mouse and thumb movement
	public		float				MouseWheelSensitivity = 5f;	// For desktop setups
	public		float				Y_MinLimit = -40f;		// Clamping values for cam angles
	public		float				Y_MaxLimit = 80f;
	public		float				DistanceSmooth = .05f;	// How much to smooth camera distance when interpolating
	private		float				velocityDistance;		// Smoothing velocity
	private		Vector3				desiredPosition;		// Desired placement of camera
	public		float				X_Smooth = .05f;
	public		float				Y_Smooth = .1f;			// Smoothing coeff. 
	private		float				velX;
	private		float				velY;
	private		float				velZ;
	private		Vector3				position;				// Smooth target position
	[System.NonSerialized]
	public		static int			minYCheck;
	[System.NonSerialized]
	public		static int			maxYCheck;
	public		float				sensitivity = .1f;

		
	public virtual void  Start (){
		// Drag only counts between these bands: with a 1000 px screen, y must be above 250 and
		// below 920.
		minYCheck = (int) (Screen.height - Screen.height * .08f);
		maxYCheck = (int)(Screen.height * .25f);
		// Clamp the inspector value before it becomes the reset distance.
		Distance = Mathf.Clamp(Distance, DistanceMin, DistanceMax);
		startingDistance = Distance;
		Reset();
	}
	
	public virtual void  LateUpdate (){
		// In case target destroyed
		if (TargetLookAt == null)
			return;
		// Input, then target, then move. LateUpdate runs after all Update calls, so the target has
		// already moved this frame.
		HandlePlayerInput();
		CalculateDesiredPosition();
		UpdatePosition();
	}
	
	public virtual void  HandlePlayerInput (){
		float minTurnOdds = .01f;
		// Requires the press in this frame and the previous one, so a diff is only read while a
		// press is held.
		if (MyInputCS.g_KeyDown[0] && MyInputCS.g_KeyDownPrev[0])
			if(MyInputCS.GetInputLocation(0).y < minYCheck)
				if(MyInputCS.GetInputLocation(0).y > maxYCheck)
				{
					mouseX -= (MyInputCS.GetInputLocationDiff(0).x * X_MouseSensitivity);
					mouseY -= (MyInputCS.GetInputLocationDiff(0).y * Y_MouseSensitivity);	// Moving up and down
				}
		// Clamp the vertical angle, wrapping if necessary
		mouseY = ClampAngle(mouseY, Y_MinLimit, Y_MaxLimit);
		DetectTouchMovement.Calculate();
		float zoomDelta = DetectTouchMovement.pinchDistanceDelta * sensitivity;
		// Pinch sets the zoom first; a wheel scroll in the same frame overwrites it.
		if(Mathf.Abs(zoomDelta) > 0)
			desiredDistance = Mathf.Clamp(Distance - zoomDelta, DistanceMin, DistanceMax);
		// Mouse wheel zoom
		if(Input.GetAxis("Mouse ScrollWheel") < -minTurnOdds)
			desiredDistance = Mathf.Clamp(Distance - Input.GetAxis("Mouse ScrollWheel") * MouseWheelSensitivity, DistanceMin, DistanceMax);
		// Values within ±0.01 are ignored as wheel noise. Scrolling up gives a positive axis value
		// and brings the camera closer.
		if(Input.GetAxis("Mouse ScrollWheel") > minTurnOdds)
			desiredDistance = Mathf.Clamp(Distance - Input.GetAxis("Mouse ScrollWheel") * MouseWheelSensitivity, DistanceMin, DistanceMax);
	}
	
	public virtual void  CalculateDesiredPosition (){
		// Evaluate distance
		Distance = Mathf.SmoothDamp(Distance, desiredDistance, ref velocityDistance, DistanceSmooth);
		
		// Calculate desired position
		desiredPosition = CalculatePosition(mouseY, mouseX, Distance);
	}
	
	/// <summary>
	/// rotationX is pitch and rotationY is yaw. At zero rotation and distance 5 the camera sits at
	/// target + (0, 0, -5).
	/// </summary>
	public virtual Vector3  CalculatePosition ( float rotationX ,  float rotationY ,  float distance  ){
		Vector3 direction = new Vector3(0, 0, -distance);
		Quaternion rotation = Quaternion.Euler(rotationX, rotationY, 0);
		return TargetLookAt.position + rotation * direction;
	}
	
	public virtual void  UpdatePosition (){
		float posX = Mathf.SmoothDamp(position.x, desiredPosition.x, ref velX, X_Smooth);
		float posY = Mathf.SmoothDamp(position.y, desiredPosition.y, ref velY, Y_Smooth);
		// Z shares X_Smooth, so only height uses Y_Smooth.
		float posZ = Mathf.SmoothDamp(position.z, desiredPosition.z, ref velZ, X_Smooth);
		position = new Vector3(posX, posY, posZ);
		transform.position = position;
		transform.LookAt(TargetLookAt);
	}
	
	public virtual void  Reset (){
		mouseX = 0;
		// Start pitched 10 degrees. desiredDistance matches Distance so no zoom plays after a
		// reset.
		mouseY = 10;
		Distance = startingDistance;
		desiredDistance = Distance;
	}
	
	public virtual float  ClampAngle ( float angle ,  float min ,  float max  ){
		// Wraps into [-360, 360] before clamping, e.g. 370 becomes 10.
		while (angle < -360 || angle > 360)
		{
			if (angle < -360)
				angle += 360;
			if (angle > 360)
				angle -= 360;
		}
		return Mathf.Clamp(angle, min, max);
	}
}
