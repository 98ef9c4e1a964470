/*
 * Tilts this transform around an origin using the device accelerometer, smoothed by a 20-sample
 * moving average. Each FixedUpdate while the static bReady flag is set, the newest reading
 * replaces the oldest sample. The pose is rebuilt only when the average drifts more than MyEpsilon
 * from the last applied value. A rebuild restores the starting pose, adds the static offset
 * collected by Translated, then rotates.
 */
using UnityEngine;
using System.Collections;

public class Tilt : MonoBehaviour {
	
	public Transform origin;
	
	public static bool bReady = true;
	public static bool reset = true;
	
	public float maxAngleX = 10;
	public float maxAngleY = 10;
	
	public Vector2 rotateSpeed;
	
	private Quaternion oldRotation = Quaternion.identity;
	private Vector3 oldPosition = new Vector3( 0,0,0 );
	
	private ArrayList frames = new ArrayList();
	private Vector2 lastRealUpdate = new Vector2(0,0);
	private float MyEpsilon = 0.02f;
	
	private float ySpeedMult = -2.5f;
	private float xSpeedMult = -1.5f;
	
	// Use this for initialization
	private void Start () {
		oldRotation = transform.localRotation;
		oldPosition = transform.position;
		
		// Twenty zero samples make the average start at zero and ramp up gradually.
		for (int i = 0; i < 20; i++) {
			frames.Add(new Vector2(0,0));
		}
	}
	
	private float ft = 0;
	
	private void FixedUpdate () {
		
		if (bReady) {
			ft += Time.deltaTime;
			
			Vector2 fv = new Vector2();
			// For example, acceleration.x of 0.3 gives 0.75, and 0.5 gives 1.25, which the clamp
			// then limits to 1.
			fv.x = -Input.acceleration.x * ySpeedMult;
			fv.y = -Input.acceleration.y * xSpeedMult;
			
			if (ft > 0.5f) {
				ft = 0;
			}
			
			fv.x = Mathf.Clamp(fv.x, -1, 1);
			fv.y = Mathf.Clamp(fv.y, -1, 1);
			
			frames.RemoveAt(0);
			frames.Add(fv);
						
			Vector2 fc = new Vector2(0,0);
			for (int i = 0; i < frames.Count; i++) {
				fc += (Vector2)frames[i];
			}
			fc.x /= frames.Count;
			fc.y /= frames.Count;
			
			// A change of at most 0.02 on both axes leaves the pose untouched.
			if (lastRealUpdate.x > fc.x + MyEpsilon || lastRealUpdate.y > fc.y + MyEpsilon ||
				lastRealUpdate.x < fc.x - MyEpsilon || lastRealUpdate.y < fc.y - MyEpsilon) {
				
				lastRealUpdate = fc;
				
				// reset //
				transform.localRotation = oldRotation;
				transform.position = oldPosition;
				transform.Translate(transX, transY, transZ);
				
				//update!!
				transform.RotateAround(origin.position, new Vector3(1,0,0), fc.x * maxAngleX);
				transform.RotateAround(origin.position, new Vector3(0,0,1), fc.y * maxAngleY);
				
				transform.RotateAround(origin.position, new Vector3(1,0,0), 90);
				
						
				}
				
			
			if (reset == true) {
				transform.localRotation = oldRotation;
				transform.position = oldPosition;
				transform.Translate(transX, transY, transZ);
				reset = false;
			}
		}
	}
	
	private static float transX = 0;
	private static float transY = 0;
	private static float transZ = 0;
	
	/// <summary>
	/// These static offsets are shared by every Tilt instance and apply at the next rebuild or
	/// reset.
	/// </summary>
	public static void Translated(float x, float y, float z) {
		transX += x;
		transY += y;
		transZ += z;
	}
}
