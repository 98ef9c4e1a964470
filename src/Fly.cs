/*
 * Averages the device's accelerometer tilt while the static flag bReady is true. About 30 times a
 * second it pushes an x/y sample into a rolling 30-entry window and publishes the window's mean in
 * curAvg. On the frame bReady turns true it clears the window, reads the UseAccel preference, sets
 * a fixed pose for this object and resets the main camera. On the frame it turns false it
 * unparents the object and restores the pose saved in Start.
 */
using UnityEngine;
using System.Collections;

public class Fly : MonoBehaviour
{
	public static bool bReady = false;
	private bool bReadyPrev = false;
	private Vector3 rotation = new Vector3(0,0,0);
	
	public static float RotateSpeedX = 50.0f;
	public static float RotateSpeedY = 50.0f;
	public static float MoveSpeed = 50.0f;
	private float sampleTime = 0;
	/// <summary>
	/// Seconds between samples, about 0.033, so a full 30-entry window spans roughly one second.
	/// </summary>
	private float sampleRate  = 1 / 30.0f;	
	private float maxTurnForce  = 160.0f;
	
	private bool useAccel = true;
	/// <summary>
	/// Static, so every instance shares one window of boxed Vector2 samples.
	/// </summary>
	public static ArrayList frames = new ArrayList();
	
	private Vector2 inputDir = new Vector2(0,0);
	private Vector2[] prevInputs = new Vector2[30];
	
	public static Vector2 curAvg;
	
	void Start()
	{
		curAccelerometerValue = 0;
		prevAccelerometerValue = 0;
	
		oldLocation = transform.localPosition;
		oldRotation = transform.localRotation;
		for ( int i = 0 ; i < 30; i++ )
		{
			frames.Add(new Vector2(0,0));
		}
		
		rotation = new Vector3(0,0,0);
		inputDir = new Vector2(0,0);
	}

	void SetInputDir( Vector2 dir )
	{
		inputDir = dir;
	}
	
	void SetUseAccel(bool use)
	{
		useAccel = use;	
	}
	
	Vector3 oldLocation;
	Quaternion oldRotation;
	
	float fDisplayHelpTime = 4;

	// Update is called once per frame
	void Update ()
	{	
		if ( bReady == true )
		{
			// Runs only on the first ready frame, because bReadyPrev still holds last frame's
			// value.
			if ( bReadyPrev == false )
			{
				float count = 30;
				frames.Clear();
				for ( int i = 0 ; i < count; i++ )
				{
					frames.Add(new Vector2(0,0));
				}
		
				rotation = new Vector3(0,0,0);
				
				// A missing key reads as 0 in PlayerPrefs.GetInt, so accelerometer use is off
				// unless a nonzero value was stored.
				useAccel = ( (PlayerPrefs.GetInt("UseAccel") == 0) == true ) ? false : true;			
			
				
				transform.localPosition = new Vector3(0,0,0);
				transform.localRotation = Quaternion.identity;
				
				transform.localPosition = new Vector3(8.137f, -0.22f, -0.66f);
				// Applied after the identity reset, so the result is exactly a 90 degree turn
				// about the local z axis.
				transform.Rotate(0,0,90);	
				
				Camera.main.transform.rotation = Quaternion.identity;
				
				Camera.main.transform.position = new Vector3(0,0, -30);
				fDisplayHelpTime = 4;				
			}
			
			sampleTime += Time.deltaTime;
			Vector2 average = UpdateAverageAccelerometer();
			curAvg = average;
	
		}
		else if ( bReady == false && bReadyPrev == true )
		{
			transform.parent = null;
			transform.localPosition = oldLocation;
			transform.localRotation = oldRotation;	
		}
		
		// Must stay last so the next frame can detect the rising and falling edges of bReady.
		bReadyPrev = bReady;
	}
	
	void FixedUpdate()
	{
		if ( bReady == true )
		{
		
		}
	}
	
	void LateUpdate()
	{
		if ( bReady == true )
		{			
		
		}
	}
	
	
	Vector2 UpdateAverageAccelerometer() 
	{
		if ( sampleTime > sampleRate)
		{
			// Resetting to zero, not subtracting, drops any leftover time past the interval.
			sampleTime = 0;
			
			Vector2 dir;
			dir.y = Input.acceleration.y;
			dir.x = Input.acceleration.x;
	
			
			prevAccelerometerValue = curAccelerometerValue;
			curAccelerometerValue = Input.gyro.userAcceleration.magnitude;

			// Dropping the oldest before adding keeps the count at 30 when Update has refilled the
			// window.
			frames.RemoveAt(0);
			frames.Add(dir);
		}
		
		Vector2 net = new Vector2(0,0);
		for ( int i = 0 ; i < frames.Count ; i++ )
		{
			net += (Vector2)frames[i];
		}
		// Plain mean, for example 30 samples with x of 0.3 and 0 in equal halves give x 0.15.
		net.x /= frames.Count;
		net.y /= frames.Count;
		
		return net;
	}
	
	public static Transform leftSwingSceneNode;
	public static float prevAccelerometerValue;
	public static float curAccelerometerValue;
	
}
