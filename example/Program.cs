// The start: plays the engine's part for the game's scripts. It builds one scene in code (no scene file is
// read), gives the scripts their inspector values, runs the frame loop in the engine's order and feeds a short
// session from the device, printing what the scripts computed after each step. Textures and clips are blank.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the scene objects in static fields so that BuildScene, the input helpers and Report share
/// them. Nothing is reset between steps in Main, so each step starts where the previous one left
/// off.
/// </summary>
static class Program
{
    static GameObject car, mainCam, orbitCam, followCam, nearWater, farWater, trigger;
    static PlayerCar_Script carScript;
    static WheelAlignment_Script[] wheels;
    static Scrollview scrollview;

    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        if (parent != null) g.transform.parent = parent;
        return g;
    }

    static void BuildScene()
    {
        Make("MyInput", 0, 0, 0).AddComponent<MyInput>();

        mainCam = Make("Main Camera", 0, 5, -10);
        // The tag is what makes Camera.main return this camera. The orbit and follow cameras get
        // no tag, so Camera.main never returns them.
        mainCam.tag = "MainCamera";
        mainCam.AddComponent<Camera>();
        mainCam.AddComponent<PerformanceTweak>();

        car = Make("Car", 0, 0.5f, 0);
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioSource>();
        car.AddComponent<Animation>();
        WheelCollider[] colliders = new WheelCollider[4];
        wheels = new WheelAlignment_Script[4];
        string[] names = { "FrontLeft", "FrontRight", "BackLeft", "BackRight" };
        for (int i = 0; i < 4; i++)
        {
            // Even indices are left wheels and the first two are front wheels, e.g. i = 3
            // (BackRight) gives x = 0.8, z = -1.2. Each collider and its visual wheel share that
            // spot under the car.
            float x = i % 2 == 0 ? -0.8f : 0.8f, z = i < 2 ? 1.2f : -1.2f;
            colliders[i] = Make(names[i] + "Collider", x, 0.5f, z, car.transform).AddComponent<WheelCollider>();
            wheels[i] = Make(names[i] + "Wheel", x, 0.5f, z, car.transform).AddComponent<WheelAlignment_Script>();
            // Pairs each visual wheel with the collider at the same corner, by the shared index.
            wheels[i].CorrespondingCollider = colliders[i];
            wheels[i].slipEmitter = wheels[i].gameObject.AddComponent<ParticleEmitter>();
        }
        carScript = car.AddComponent<PlayerCar_Script>();
        carScript.FrontLeftWheel = colliders[0];
        carScript.FrontRightWheel = colliders[1];
        carScript.BackLeftWheel = colliders[2];
        carScript.BackRightWheel = colliders[3];
        // Four entries, one per gear. CurrentGear, printed by Report, is read against this array
        // by the car script.
        carScript.GearRatio = new float[] { 3f, 2f, 1.5f, 1f };
        carScript.buttonStyleSmallRes = new GUIStyle();
        carScript.buttonStyleHighRes = new GUIStyle();
        carScript.gasIMG = new Texture2D();
        carScript.backIMG = new Texture2D();
        carScript.leftIMG = new Texture2D();
        carScript.rightIMG = new Texture2D();
        carScript.resetIMG = new Texture2D();
        carScript.buildIMG = new Texture2D();
        carScript.accelerometerOnIMG = new Texture2D();
        carScript.accelerometerOffIMG = new Texture2D();
        // Only one wheel per axle is handed over: FrontLeft for the front and BackLeft for the
        // rear.
        carScript.frontWheelTransform = wheels[0].transform;
        carScript.backWheelTransform = wheels[2].transform;
        carScript.frontWheelScript = wheels[0];
        carScript.backWheelScript = wheels[2];
        carScript.backWheelParent = car.transform;

        GameObject ground = Make("Ground", -50, 0, -50);
        // This and the trigger's box are the only box colliders built here, so they are the only
        // things Physics.Raycast can hit in this scene.
        ground.AddComponent<BoxCollider>();
        DynamicGrid.DynamicCreatePlane(10, 10, 100, 100, ground);

        mainCam.AddComponent<SmoothFollow>().target = car.transform;

        orbitCam = Make("Orbit Camera", 0, 3, -5);
        MyInputBehavior inputBehavior = orbitCam.AddComponent<MyInputBehavior>();
        inputBehavior.cam = orbitCam.AddComponent<Camera>();
        orbitCam.AddComponent<RotateCamAtOrigin>().TargetLookAt = car.transform;

        followCam = Make("Follow Camera", 0, 2, -3);
        followCam.AddComponent<Camera>();
        followCam.AddComponent<CameraFollow>();
        // A static field, shared by every CameraFollow, so it is set on the class rather than on
        // the component just added.
        CameraFollow.trans = car.transform;

        Make("Sign", 5, 2, 5).AddComponent<Billboard>();

        nearWater = Make("NearWater", 0, 0, 30);
        // Both water objects sit at the trigger's position. Report tells which one is shown from
        // the near one's renderer alone.
        farWater = Make("FarWater", 0, 0, 30);
        nearWater.AddComponent<MeshRenderer>();
        farWater.AddComponent<MeshRenderer>();
        trigger = Make("WaterTrigger", 0, 0, 30);
        // A 20 x 4 x 20 box centred at (0, 0, 30), so x and z each span 20 around that point.
        trigger.AddComponent<BoxCollider>().size = new Vector3(20, 4, 20);
        ShowOnlyOneWaterObject water = trigger.AddComponent<ShowOnlyOneWaterObject>();
        water.nearWaterObject = nearWater;
        water.farWaterObject = farWater;

        GameObject hud = Make("Hud", 0, 0, 0);
        hud.AddComponent<GUIText>().pixelOffset = new Vector2(100, 50);
        hud.AddComponent<GUITexture>().pixelInset = new Rect(10, 20, 64, 32);
        hud.AddComponent<RescaleGUI>();

        Make("Tilted", 0, 1, 10).AddComponent<Tilt>().origin = Make("TiltOrigin", 0, 0, 10).transform;
        Make("Flyer", 0, 10, 0).AddComponent<Fly>();

        // Not a component, so Send never reaches it. Frame has to call its Update by hand. Its
        // content rect becomes 220 x 60 from the two buttons' rects.
        scrollview = new Scrollview(new Rect(0, 500, 400, 80), new Vector2(100, 40), new Texture2D());
        scrollview.Push(new MyButton(new Rect(0, 0, 100, 40), "Red", false, null));
        scrollview.Push(new MyButton(new Rect(100, 0, 120, 60), "Blue", false, null));
    }

    static void Send(string message)
    {
        // Loops over a copy of the list, so objects created while handling the message get it only
        // on the next Send.
        foreach (GameObject g in GameObject.all.ToArray()) g.SendMessage(message);
    }

    // One frame in the engine's order; the GUI pass draws the scroll view too.
    static void Frame()
    {
        Send("FixedUpdate");
        Send("Update");
        Send("LateUpdate");
        // Cleared just before the GUI pass, so Report lists only this frame's OnGUI controls and
        // the scroll view's.
        GUI.drawn.Clear();
        Send("OnGUI");
        scrollview.Update();
    }

    static Touch Finger(int id, float x, float y, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
    }

    // A finger down at a screen point (origin bottom-left) for some frames.
    static void Hold(int id, float x, float y, int frames, Action eachFrame = null)
    {
        for (int i = 0; i < frames; i++)
        {
            // The first frame reports Began and every later one Stationary, with the finger fixed
            // at one point.
            Input.touches = new[] { Finger(id, x, y, i == 0 ? TouchPhase.Began : TouchPhase.Stationary) };
            // Runs before Frame, so the scripts see whatever it changes in that same frame.
            if (eachFrame != null) eachFrame();
            Frame();
        }
    }

    static void Lift(int id, float x, float y)
    {
        // The release frame still carries the touch, with phase Ended.
        Input.touches = new[] { Finger(id, x, y, TouchPhase.Ended) };
        Frame();
        // A second frame with no touch at all, so scripts that track fingers see both the release
        // and the empty screen.
        Input.touches = new Touch[0];
        Frame();
    }

    static void Report(string step)
    {
        Console.WriteLine("== " + step);
        Console.WriteLine("  car: torque {0:F1} steer {1:F2} gear {2} animation {3} position {4} angles {5}",
            carScript.BackLeftWheel.motorTorque, carScript.FrontLeftWheel.steerAngle, carScript.CurrentGear,
            carScript.animation.playing ?? "-", car.transform.position, car.transform.eulerAngles);
        Console.WriteLine("  cameras: main {0} orbit {1} follow {2}", mainCam.transform.position, orbitCam.transform.position, followCam.transform.position);
        Console.WriteLine("  wheel heights: " + string.Join(" ", wheels.Select(w => w.transform.position.y.ToString("F2"))));
        Console.WriteLine("  water shown: " + (nearWater.renderer.enabled ? "near" : "far"));
        Console.WriteLine("  GUI: " + string.Join(" ", GUI.drawn.Select(d => d.kind + d.position)));
    }

    static void Main()
    {
        Screen.width = 960;
        Screen.height = 640;
        // Same values as the stub defaults, set here so the session does not depend on them.
        Time.deltaTime = 0.02f;
        BuildScene();
        // Every object gets Awake before any gets Start.
        Send("Awake");
        Send("Start");
        // The static switches go on only after Start, and the first Frame runs with them set.
        PlayerCar_Script.bEnabled = true;
        PlayerCar_Script.TurnOn();
        CameraFollow.bReady = true;
        Fly.bReady = true;
        Frame();
        Report("start");

        // Gas button (GUI rect from the top-left; touches from the bottom-left) while the rear wheels speed up.
        Hold(0, 864, 640 - 410, 30, () =>
        {
            // Thirty frames of +40 raise each rear wheel's rpm by 1200. The z velocity follows as
            // rpm / 60, e.g. 1200 rpm gives 20.
            carScript.BackLeftWheel.rpm += 40;
            carScript.BackRightWheel.rpm += 40;
            carScript.rigidbody.velocity = new Vector3(0, 0, carScript.BackLeftWheel.rpm / 60);
        });
        Report("gas held, rear wheels up to " + carScript.BackLeftWheel.rpm + " rpm");
        Lift(0, 864, 640 - 410);

        // Touch (48, 32) from the bottom-left is GUI point (48, 608) on the 640-high screen.
        Hold(1, 48, 32, 5);
        Report("left held");
        Lift(1, 48, 32);

        // The rigidbody is not simulated, so the car is moved by hand as the physics would have
        // moved it.
        car.transform.position = new Vector3(3, 0.5f, 12);
        Report("car moved by the physics");
        // One-frame tap at GUI point (72, 29), followed by a lift.
        Hold(2, 72, 640 - 29, 1);
        Lift(2, 72, 640 - 29);
        Report("reset tapped");

        // The tilt is set before the tap at GUI point (864, 96), so it is already there when the
        // scripts next read it.
        Input.acceleration = new Vector3(0, -0.5f, 0);
        Hold(2, 864, 640 - 96, 1);
        Lift(2, 864, 640 - 96);
        // Twenty frames let the scripts act on the tilt after the tap.
        for (int i = 0; i < 20; i++) Frame();
        Report("tilt on, device tilted");

        for (int i = 0; i < 6; i++)
        {
            // Finger 0 starts at (480, 320) and moves (20, 10) each frame, ending at (580, 370).
            Input.touches = new[] { Finger(0, 480 + 20 * i, 320 + 10 * i, i == 0 ? TouchPhase.Began : TouchPhase.Moved) };
            Frame();
        }
        Input.touches = new Touch[0];
        Frame();
        Report("one-finger drag");

        for (int i = 0; i < 6; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            // The fingers move apart by 40 pixels a frame, from 160 to 360. If
            // DetectTouchMovement.Calculate runs every frame, pinchDistanceDelta is 0 on the first
            // frame and 40 on each of the next five.
            Input.touches = new[] { Finger(0, 400 - 20 * i, 320, phase), Finger(1, 560 + 20 * i, 320, phase) };
            Frame();
        }
        Input.touches = new Touch[0];
        Frame();
        Report("two-finger pinch");

        // The wheel reads 0.5 for one frame only, then 0 for ten frames while the scripts settle.
        Input.axes["Mouse ScrollWheel"] = 0.5f;
        Frame();
        Input.axes["Mouse ScrollWheel"] = 0;
        for (int i = 0; i < 10; i++) Frame();
        Report("mouse wheel scrolled");

        // There is no physics to raise trigger events, so they are sent to the trigger object
        // directly, with no collider argument.
        trigger.SendMessage("OnTriggerEnter");
        Frame();
        Report("car in the water trigger");
        trigger.SendMessage("OnTriggerExit");
        Frame();
        Report("car out of the water trigger");

        // Clearing the static switch stops Fly from the next frame on.
        Fly.bReady = false;
        Frame();
        Report("Fly off");
    }
}
