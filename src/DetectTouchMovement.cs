using UnityEngine;

/// <summary>
/// Pinch detection for RotateCamAtOrigin: Calculate runs once a frame and sets pinchDistanceDelta.
/// </summary>
public class DetectTouchMovement {
	
	// Change this frame of the distance between the first two touches: positive when they spread,
	// 0 with fewer than two touches or on the frame the second one lands.
	public		static float		pinchDistanceDelta;
	private		static float		lastPinchDistance;		// 0 while fewer than two touches are down
	
	public static void Calculate (){
		pinchDistanceDelta = 0;
		if (Input.touchCount < 2) {
			lastPinchDistance = 0;
			return;
		}
		float pinchDistance = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
		if (lastPinchDistance > 0)
			pinchDistanceDelta = pinchDistance - lastPinchDistance;
		lastPinchDistance = pinchDistance;
	}
}
