/*
 * Drives a wheeled car from on-screen buttons or device tilt, and picks a body animation to match.
 * Start records the spawn pose and builds the buttons. Each button callback writes wheel torque or
 * steer angle and raises a flag for the current frame. Update acts only while both static switches
 * bEnabled and bIsOn are true. It then works out engine RPM, shifts gears, sets the engine pitch,
 * zeroes any input whose flag is down and chooses the animation through carState. The flags are
 * cleared at the end of every Update, so an input lasts only for the frame in which its callback
 * set it. While either switch is false, the wheels are idled and the rigidbody is made kinematic.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour
{
	public Camera camera1;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;

	private Quaternion oldRotation;
	private Vector3 oldPosition;
	private ButtonManager buttonManager;
	public GUIStyle buttonStyleSmallRes;
	public GUIStyle buttonStyleHighRes;
	private GUIStyle mainButtonStyle;
	
	/// <summary>
	/// Indexed by CurrentGear in the button callbacks, in Update and in ShiftGears, so it must be
	/// non-empty and CurrentGear must be a valid index.
	/// </summary>
	public float[] GearRatio;
	public int CurrentGear;
	
	public float EngineTorque = 600f;
	public float MaxEngineRPM = 3000f;
	public float MinEngineRPM = 1000f;
	private float EngineRPM;
	
	//Animation stuff
	[System.NonSerialized]
	public static bool bEnabled;
	
	public float mass_center = 0.025f;

	public float slip1;
	public float slip2;
	
	
	private string idleName = "idle";
	private string leftName = "DriveLeft";
	private string rightName = "DriveRight";
	private string backwardName = "Backward";
	private string driveName = "DriveLoop";
	public Transform backWheelParent;
	public int carState;//idle = 0, left=1,right=2, drive=3, backward=4
	public Transform frontWheelTransform;
	public Transform backWheelTransform;
	public WheelAlignment_Script frontWheelScript;
	public WheelAlignment_Script backWheelScript;
	public Transform rootTransform;
	//------------------
	//for smoothing out the accelerometer
	private float sampleRate = 1 / 30.0f;
	private float sampleTime;
	/// <summary>
	/// Sliding window of 30 tilt samples: each new sample removes the oldest, so the count stays
	/// 30.
	/// </summary>
	private UnityScript.Lang.Array frames;
	private bool USE_PHYSICS = false;
	public Animation animationNode;
	public Texture2D gasIMG;
	public Texture2D backIMG;
	public Texture2D leftIMG;
	public Texture2D rightIMG;
	public Texture2D resetIMG;
	public Texture2D buildIMG;
	private MyButton gasButton;
	private MyButton backButton;
	private MyButton leftButton;
	private MyButton rightButton;
	
	public Texture2D accelerometerOnIMG;
	public Texture2D accelerometerOffIMG;
	public bool accelerometerOn = false;
	public bool gasOn = false;
	public bool backOn = false;
	public bool leftOn = false;
	public bool rightOn = false;
	
	//Animation stuff
	[System.NonSerialized]
	public static bool bIsOn = false;
	private float animationFadeTime = 0.3f;
	private bool movementPressed;
	private float worldScale = 1;
	public float rotateRate = 35;
	//----------------
	
	private float prevAccelerometerValue = 0;
	private float curAccelerometerValue = 0;
	
	/// <summary>
	/// Adapts a C# delegate to the Boo ICallable that MyButton takes, passing the first call
	/// argument on as the button.
	/// </summary>
	private class ButtonCallback : Boo.Lang.ICallable
	{
		private System.Action<MyButton> action;
		
		public ButtonCallback(System.Action<MyButton> action)
		{
			this.action = action;
		}
		
		public object Call(object[] args)
		{
			// If the argument array is null or empty, or its first item is not a MyButton, the
			// action receives null.
			MyButton button = null;
			if(args != null && args.Length > 0)
				button = args[0] as MyButton;
			action(button);
			return null;
		}
	}
	
	void Start()
	{
		
		// Falls back to this object's own Animation component when none is assigned.
		if(animationNode == null)
			animationNode = animation;
		frames = new UnityScript.Lang.Array();
		// Pre-filling with 30 zero vectors fixes the divisor of the average at 30 from the start.
		// Early averages lean toward zero: a first sample of y = 0.6 averages to 0.02.
		for(int x = 0; x < 30; x++)
			frames.Push(new Vector2(0,0));
		rootTransform = transform.root;
		
		camera1 = Camera.main;
		
		// Create our buttons
		buttonManager = new ButtonManager(false,null,null);
		
		mainButtonStyle = buttonStyleSmallRes;
		// Only widths above 480 get the high-resolution style; a width of exactly 480 keeps the
		// small one.
		if(Screen.width > 480)
			mainButtonStyle = buttonStyleHighRes;
			
		// Spawn pose that the reset button restores.
		oldPosition = transform.position;
		oldRotation = transform.rotation;
		
		Vector3 centerOfMass = rigidbody.centerOfMass;
		// Moving the centre of mass down to y = -1 makes the body less prone to tipping. Update
		// sets it again each active frame.
		centerOfMass.y = -1;
		rigidbody.centerOfMass = centerOfMass;
		
		camera1.enabled=true;
		//
			leftButton = new MyButton(new Rect(0,Screen.height*0.9f,Screen.width*0.1f,Screen.height*0.1f),"",mainButtonStyle,true,leftIMG,new ButtonCallback(delegate(MyButton e)
			{	
				
				// Steering eases off with speed: the divisor is speed/15, clamped to 1..20. At 15
				// or below the angle is -35°, at speed 60 it is -8.75°, and from 300 up it is
				// -1.75°. Negative is left.
				FrontLeftWheel.steerAngle = -35/Mathf.Clamp(rigidbody.velocity.magnitude/15,1,20);
				FrontRightWheel.steerAngle = -35/Mathf.Clamp(rigidbody.velocity.magnitude/15,1,20);
				// CrossFade runs only on a state change, so holding the button does not restart
				// the fade each frame.
				if(carState != 1)
				{
					animationNode.CrossFade(leftName,animationFadeTime);
					carState = 1;
				}
				movementPressed = true;
				leftOn = true;
			}),new UnityScript.Lang.Array());
			// Same as the left button with the sign flipped, placed just right of it at 11% of the
			// screen width.
			rightButton = new MyButton(new Rect(Screen.width*0.11f,Screen.height*0.9f,Screen.width*0.1f,Screen.height*0.1f),"",mainButtonStyle,true,rightIMG,new ButtonCallback(delegate(MyButton e)
			{	
				FrontLeftWheel.steerAngle = 35/Mathf.Clamp(rigidbody.velocity.magnitude/15,1,20);
				FrontRightWheel.steerAngle = 35/Mathf.Clamp(rigidbody.velocity.magnitude/15,1,20);
				if(carState != 2)
				{
					animationNode.CrossFade(rightName,animationFadeTime);
					carState = 2;
				}
				movementPressed = true;
				rightOn = true;
			}),new UnityScript.Lang.Array());
		
		
		
		gasButton = new MyButton(new Rect(Screen.width*0.8f,Screen.height*0.49f,Screen.width*0.2f,Screen.height*0.3f),"",mainButtonStyle,true,gasIMG,new ButtonCallback(delegate(MyButton e)
		{	
			// Torque falls as the gear ratio rises: 600 / ratio 2 gives 300 on each rear wheel.
			BackLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*1;
			BackRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*1;
			gasOn = true;
			movementPressed = true;
			
		}),new UnityScript.Lang.Array());			
		
		
		backButton = new MyButton(new Rect(Screen.width*0.8f,Screen.height*0.8f,Screen.width*0.2f,Screen.height*0.2f),"",mainButtonStyle,true,backIMG,new ButtonCallback(delegate(MyButton e)
		{	
			// Same size as the gas torque with the sign reversed, to drive backwards.
			BackLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*-1;
			BackRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*-1;
			backOn = true;
			movementPressed = true;
		}),new UnityScript.Lang.Array());			
		
		
		
		
		

		
		// Set up our buttons
		buttonManager.Add(new MyButton(new Rect(Screen.width*0,Screen.height*0,Screen.width*0.15f,Screen.height*0.09f),"",mainButtonStyle,false,resetIMG,new ButtonCallback(delegate(MyButton e)
		{
			// Restores the pose recorded in Start.
			transform.rotation = oldRotation;
			transform.position = oldPosition;
		}),new UnityScript.Lang.Array()));	
		
		// Toggles tilt steering. Turning it on removes the left and right buttons, so steering
		// comes from the accelerometer; turning it off adds them back. The button image shows the
		// mode.
		buttonManager.Add(new MyButton(new Rect(Screen.width-Screen.width*0.2f,Screen.height*0.1f,Screen.width*0.2f,Screen.height*0.1f),"",mainButtonStyle,false,accelerometerOffIMG,new ButtonCallback(delegate(MyButton e)
		{
			accelerometerOn = !accelerometerOn;
			if(accelerometerOn)
			{
				e.text = "";
				buttonManager.Remove(leftButton);
				buttonManager.Remove(rightButton);
				e.tex = accelerometerOnIMG;
			}
			else
			{		
				e.text = "";
				buttonManager.Add(leftButton);
				buttonManager.Add(rightButton);
				e.tex = accelerometerOffIMG;
			}

		}),new UnityScript.Lang.Array()));	
					
		
		
		

		// The left and right buttons are added here because accelerometerOn starts false, which is
		// the button-steering mode.
		buttonManager.Add(gasButton);
		buttonManager.Add(backButton);
		buttonManager.Add(leftButton);
		buttonManager.Add(rightButton);
			
	}
	
	/// <summary>
	/// bIsOn is static, so this switches every car instance at once.
	/// </summary>
	public static void TurnOn()
	{
		bIsOn = true;
	}
	public static void TurnOff()
	{
		bIsOn = false;
	}
	void OnGUI()
	{
		if(bEnabled)
			buttonManager.Draw();
	}
	
	void Update()
	{
		
		// Buttons are updated before the driving logic of the same frame reads the flags.
		if(bEnabled)
			buttonManager.Update();
		
		if(bEnabled && bIsOn)
		{
			rigidbody.centerOfMass = new Vector3 (0, -1, 0);
			// Undoes the kinematic setting made by the inactive branch. Drag grows with speed: at
			// 25 units/s it is 0.2.
			rigidbody.isKinematic = false;
			rigidbody.drag = rigidbody.velocity.magnitude/125;
		
			
			// Mean rear-wheel rpm times the gear ratio: rpm 400 and 600 with ratio 3 give 1500.
			// The value is negative when the wheels turn backwards.
			EngineRPM = (BackLeftWheel.rpm + BackRightWheel.rpm)/2 * GearRatio[CurrentGear];
			ShiftGears();
			frontWheelTransform.Rotate(0,0, BackLeftWheel.rpm);//play with rotation value here to see the change
			backWheelTransform.Rotate(0,0, BackLeftWheel.rpm);//play with rotation value here to see the change
			
			
			// Pitch is 0.75 plus the RPM fraction of the maximum, capped at 2. For example,
			// 1500/3000 gives 1.25, and the cap is reached at 3750 RPM.
			audio.pitch = Mathf.Abs(EngineRPM/MaxEngineRPM) + 0.75f;
			if(audio.pitch > 2f)
				audio.pitch = 2f;
	
			
			if(EngineRPM < 0.1f && carState == 4)
			{
				animationNode.CrossFade(idleName,animationFadeTime);
				carState = 0;
			}
			
			if(accelerometerOn)
			{
				// Tilt replaces only the steering; torque still comes from the gas and back
				// buttons and is zeroed when neither fired this frame.
				if(!gasOn && !backOn)
				{
				BackLeftWheel.motorTorque = 0;
				BackRightWheel.motorTorque = 0;
				}
				
				// Accumulated time lets UpdateAverageAccelerometer take a new sample at most once
				// per sampleRate.
				sampleTime += Time.deltaTime;
				
				
				//doing the smoothing system for the accelerometer	
				Vector2 avgAccelerometer = UpdateAverageAccelerometer();
				
				// An averaged y tilt of 0.1 gives a yaw of -0.2.
				float yaw = -avgAccelerometer.y*2;
				
				// get dir for forward/reverse based on factor multiplied on rotation output value
				float sampleFactor = 1;
				// The turn direction flips when the wheels spin backwards.
				if(EngineRPM >= 0)
					sampleFactor = 1;
				else
					sampleFactor = -1;

				// Tilt turns the root object about Y directly instead of setting steer angles. The
				// rate is 45·yaw degrees per second, divided by the same speed clamp: a yaw of
				// -0.2 at low speed turns it -9°/s.
				transform.root.Rotate(0, sampleFactor * (45*yaw)/Mathf.Clamp(rigidbody.velocity.magnitude/15,1,20) * Time.deltaTime,0);
				
				
				//-----------------------------------------------
					
				if(yaw <0.3f && yaw> -0.3f)
				{
					
					if(EngineRPM > 0.3f)
					{
						if(carState !=3)
						{
							animationNode.CrossFade(driveName,animationFadeTime);
							carState = 3;
						}
					}
					else 
					if(EngineRPM <-0.3f)
					{
						if(carState !=4)
						{
							// The backward animation plays only while a wheel reports ground
							// contact; in the air the car falls back to idle.
							if (frontWheelScript.IsOnGround() ||
							   backWheelScript.IsOnGround())
						    {
    						    animationNode.CrossFade(backwardName,animationFadeTime);
    							carState= 4;
						    }
						    else
						        if (carState != 0)
						        {
						            animationNode.CrossFade(idleName, animationFadeTime);
						            carState = 0;
						        }
						}
					} 
					else
					{
						if(carState !=0)
						{
							animationNode.CrossFade(idleName,animationFadeTime);
							carState = 0;
						}
					}
				}
			}
			else//not accelerometer
			{
				if(!gasOn && !backOn)
				{
					BackLeftWheel.motorTorque = 0;
					BackRightWheel.motorTorque = 0;
				}
				// Steering returns to centre on any frame with no left or right press.
				if(!leftOn && !rightOn)
				{
					FrontLeftWheel.steerAngle = 0;
					FrontRightWheel.steerAngle = 0;
				}
				
				if(!movementPressed)
				{
					if(carState !=0)
					{
						animationNode.CrossFade(idleName,animationFadeTime);
						carState = 0;
					}
				}
				else
				{
					// Drive and backward animations are chosen only while not steering; the
					// steering callbacks set their own animation.
					if(!leftOn && !rightOn)
					{
						if(EngineRPM > 0.3f)
						{
							if(carState !=3)
							{
								animationNode.CrossFade(driveName,animationFadeTime);
								carState = 3;
							}
						}
						else 
						if(EngineRPM <-0.3f)
						{
							if(carState !=4)
							{
								if (frontWheelScript.IsOnGround() ||
								   backWheelScript.IsOnGround())
							    {
	    						    animationNode.CrossFade(backwardName,animationFadeTime);
	    							carState= 4;
							    }
							    else
							        if (carState != 0)
							        {
							            animationNode.CrossFade(idleName, animationFadeTime);
							            carState = 0;
							        }
							}
						}
					}
				}
				
				movementPressed = false;
				leftOn = false;
				rightOn = false;
				gasOn = false;
				backOn = false;
				
			}
		}
		else
		{
			
			
			// Inactive: inputs are dropped and the rigidbody turns kinematic, so physics no longer
			// moves the car.
			leftOn = false;
			rightOn = false;
			gasOn = false;
			backOn = false;
			BackLeftWheel.motorTorque = 0;
			BackRightWheel.motorTorque = 0;
			FrontLeftWheel.steerAngle = 0;
			FrontRightWheel.steerAngle = 0;
			
			rigidbody.isKinematic = true;
		}
			// Clearing after both branches means every frame starts with no inputs; a held button
			// must set its flag again each frame.
			movementPressed = false;
			leftOn = false;
			rightOn = false;
			gasOn = false;
			backOn = false;
	}
	
	/// <summary>
	/// When RPM reaches MaxEngineRPM, picks the lowest gear index whose rear-left rpm × ratio is
	/// below the maximum. When RPM reaches MinEngineRPM or lower, picks the highest index whose
	/// rear-right rpm × ratio exceeds the minimum. With no match the gear is kept. Example: ratios
	/// [4,3,2], max 3000, wheel rpm 1000 gives 4000, then 3000 (not below), then 2000, so the
	/// result is gear 2.
	/// </summary>
	void ShiftGears()
	{
		int AppropriateGear;
		
		if(EngineRPM >= MaxEngineRPM)
		{
			AppropriateGear = CurrentGear;
			
			for(int i = 0; i < GearRatio.Length; i++)
			{
				if(BackLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if(EngineRPM <= MinEngineRPM)
		{
			AppropriateGear = CurrentGear;
			
			for(int j = GearRatio.Length-1; j >= 0; j--)
			{
				if(BackRightWheel.rpm * GearRatio[j] > MinEngineRPM )
				{
					AppropriateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
	}

	
	/// <summary>
	/// Adds a sample only after more than sampleRate (1/30 s) has built up, so the 30 samples cover
	/// about one second. Returns the mean of the window on every call.
	/// </summary>
	Vector2 UpdateAverageAccelerometer()
	{

		if(sampleTime > sampleRate)
		{
			sampleTime = 0;
			
			Vector2 data = new Vector2();
			data.y = Input.acceleration.y;
			data.x = Input.acceleration.x;
			

			
			
			
			prevAccelerometerValue = curAccelerometerValue;
			curAccelerometerValue = new Vector2(Input.acceleration.x,Input.acceleration.y).magnitude;

			frames.RemoveAt(0);
			frames.Push(data);
		}
		
		Vector2 average = new Vector2(0,0);
		
		//these lines are averaging up the frames values and assigning them to the average Vector2
		for(int i = 0; i < frames.Count; i++)
		{
			Vector2 data = (Vector2)frames[i];
			
			average += data;
			
		}

		// Stays 30 because each Push follows a RemoveAt, so the divisor is never zero.
		float totalCount = frames.length;
		average.x /= totalCount;
		average.y /= totalCount;
		
		return average;
		
	}
}
