/*
 * Builds the example car, four wheel colliders with separate wheel meshes, and drives it through
 * simulated touches on its GUI buttons at fixed points of a 960×640 screen. The tests check rear
 * motor torque, front steer angles, animations, engine pitch and gears, reset, the tilt-steering
 * toggle and the disabled state. WheelTests covers how a wheel mesh follows its collider over a
 * flat ground.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    PlayerCar_Script car;
    WheelCollider frontLeft, backLeft, backRight;
    /// <summary>
    /// Kept as a field so the tilt test can find this image among the drawn GUI items.
    /// </summary>
    Texture2D tiltOn = new Texture2D();

    // The car as the example builds it, on a 960x640 screen, switched on.
    void BuildCar()
    {
        InputObject();
        GameObject body = Make("Car", 0, 0.5f, 0);
        body.AddComponent<Rigidbody>();
        body.AddComponent<AudioSource>();
        body.AddComponent<Animation>();
        WheelCollider[] colliders = new WheelCollider[4];
        WheelAlignment_Script[] wheels = new WheelAlignment_Script[4];
        for (int i = 0; i < 4; i++)
        {
            // Even indices sit on the left (x -1) and odd ones on the right. Indices 0 and 1 are
            // at the front (z 1), so 0 is front-left and 2 is back-left, matching the assignments
            // below.
            GameObject g = Make("Wheel" + i, i % 2 == 0 ? -1 : 1, 0.5f, i < 2 ? 1 : -1);
            g.transform.parent = body.transform;
            colliders[i] = g.AddComponent<WheelCollider>();
            wheels[i] = Make("Mesh" + i).AddComponent<WheelAlignment_Script>();
            wheels[i].CorrespondingCollider = colliders[i];
        }
        car = body.AddComponent<PlayerCar_Script>();
        car.FrontLeftWheel = frontLeft = colliders[0];
        car.FrontRightWheel = colliders[1];
        car.BackLeftWheel = backLeft = colliders[2];
        car.BackRightWheel = backRight = colliders[3];
        car.GearRatio = new float[] { 3, 2, 1.5f, 1 };
        car.buttonStyleSmallRes = new GUIStyle();
        car.buttonStyleHighRes = new GUIStyle();
        car.accelerometerOnIMG = tiltOn;
        car.frontWheelTransform = wheels[0].transform;
        car.backWheelTransform = wheels[2].transform;
        car.frontWheelScript = wheels[0];
        car.backWheelScript = wheels[2];
        // bEnabled and TurnOn are static, so each build switches the car on after Begin and does
        // not depend on an earlier test.
        Begin();
        PlayerCar_Script.bEnabled = true;
        PlayerCar_Script.TurnOn();
    }

    // GUI points of the car's buttons on a 960x640 screen.
    const float GasX = 864, GasY = 410, BackY = 576, LeftX = 48, RightX = 150, SteerY = 608, ToggleX = 864, ToggleY = 96;

    /// <summary>
    /// Sets both rear wheels to the same rpm and runs one frame, so gear and pitch are read after
    /// the car has seen that speed.
    /// </summary>
    void Rpm(float rpm)
    {
        backLeft.rpm = backRight.rpm = rpm;
        Frame();
    }

    [Fact]
    public void PedalsDriveTheRearWheelsByTheGearRatio()
    {
        BuildCar();
        backLeft.rpm = backRight.rpm = 100;
        // A press takes two frames, Began and then Stationary while held, and the torque is
        // checked after the held frame.
        TouchAt(GasX, GasY, TouchPhase.Began);
        TouchAt(GasX, GasY, TouchPhase.Stationary);
        // This 200, and the -300 in gear 1 below, are in inverse ratio to GearRatio[0] = 3 and
        // GearRatio[1] = 2, since 200 × 3 = 300 × 2.
        Assert.Equal(200, backLeft.motorTorque);
        Assert.Equal(200, backRight.motorTorque);
        Assert.Equal("DriveLoop", car.animation.playing);
        TouchAt(GasX, GasY, TouchPhase.Ended);
        // Clearing the touches and running a frame releases the pedal, so the torque must fall to
        // 0.
        Touches();
        Frame();
        Assert.Equal(0, backLeft.motorTorque);

        car.CurrentGear = 1;
        TouchAt(GasX, BackY, TouchPhase.Began, 1);
        TouchAt(GasX, BackY, TouchPhase.Stationary, 1);
        Assert.Equal(-300, backRight.motorTorque);
    }

    [Fact]
    public void ReversingPlaysBackwardOnTheGroundAndIdleInTheAir()
    {
        BuildCar();
        BoxCollider ground = Make("Ground").AddComponent<BoxCollider>();
        // A ground of zero thickness at the origin, under the wheels at y 0.5.
        ground.size = new Vector3(10, 0, 10);
        backLeft.rpm = backRight.rpm = -100;
        TouchAt(GasX, BackY, TouchPhase.Began);
        TouchAt(GasX, BackY, TouchPhase.Stationary);
        Assert.Equal("Backward", car.animation.playing);

        // With the ground disabled the car is off the ground, and two held frames pass before idle
        // is expected.
        ground.enabled = false;
        TouchAt(GasX, BackY, TouchPhase.Stationary);
        TouchAt(GasX, BackY, TouchPhase.Stationary);
        Assert.Equal("idle", car.animation.playing);
    }

    [Fact]
    public void SteeringShrinksWithSpeed()
    {
        BuildCar();
        // At speed 30 the left steer is -17.5, half of the 35 reached to the right at speed 3
        // below.
        car.rigidbody.velocity = new Vector3(0, 0, 30);
        TouchAt(LeftX, SteerY, TouchPhase.Began);
        TouchAt(LeftX, SteerY, TouchPhase.Stationary);
        Assert.Equal(-17.5f, frontLeft.steerAngle);
        Assert.Equal(-17.5f, car.FrontRightWheel.steerAngle);
        Assert.Equal("DriveLeft", car.animation.playing);
        TouchAt(LeftX, SteerY, TouchPhase.Ended);

        car.rigidbody.velocity = new Vector3(0, 0, 3);
        TouchAt(RightX, SteerY, TouchPhase.Began, 1);
        TouchAt(RightX, SteerY, TouchPhase.Stationary, 1);
        Assert.Equal(35, frontLeft.steerAngle);
        Assert.Equal(35, car.FrontRightWheel.steerAngle);
    }

    [Fact]
    public void ResetRestoresTheStartPose()
    {
        BuildCar();
        car.transform.position = new Vector3(4, 2, 9);
        car.transform.Rotate(0, 0, 120);
        // (72, 29) is the reset button's GUI point. The pose returns to where BuildCar placed the
        // body, and the 120° roll is cleared.
        Tap(72, 29);
        Assert.Equal(new Vector3(0, 0.5f, 0), car.transform.position);
        Assert.Equal(Quaternion.identity, car.transform.rotation);
    }

    [Fact]
    public void TiltToggleSwapsTheSteeringButtonsAndSteersFromTheDevice()
    {
        BuildCar();
        Tap(ToggleX, ToggleY);
        // Frame clears GUI.drawn before each OnGUI, so the counts come from the last frame only: 2
        // repeat buttons with tilt on, 4 with it off.
        Assert.Equal(2, GUI.drawn.Count(d => d.kind == "RepeatButton"));
        Assert.Contains(GUI.drawn, d => d.image == tiltOn);
        GUI.drawn.Clear();

        backLeft.rpm = backRight.rpm = 100;
        // With the rear wheels turning, this device tilt is expected to yaw the car between 1° and
        // 45° within 30 frames.
        Input.acceleration = new Vector3(0, -0.5f, 0);
        Frame(30);
        Assert.InRange(car.transform.eulerAngles.y, 1, 45);

        Tap(ToggleX, ToggleY);
        Assert.Equal(4, GUI.drawn.Count(d => d.kind == "RepeatButton"));
    }

    [Fact]
    public void GearsAndEnginePitchFollowTheRearWheels()
    {
        BuildCar();
        Rpm(1200);
        // 1200 rpm gives gear 1 and pitch 1.95, 2000 gives gear 3 and pitch 2, and 400 drops back
        // to gear 0.
        Assert.Equal(1, car.CurrentGear);
        Assert.Equal(1.95f, car.audio.pitch, 3);
        Rpm(2000);
        Assert.Equal(3, car.CurrentGear);
        Assert.Equal(2, car.audio.pitch);
        Rpm(400);
        Assert.Equal(0, car.CurrentGear);
    }

    [Fact]
    public void DisabledCarIsKinematicWithNoTorqueOrSteering()
    {
        BuildCar();
        // Switched off after BuildCar turned it on. The torque and steer set by hand below must be
        // zeroed by the car itself, and no buttons are drawn.
        PlayerCar_Script.bEnabled = false;
        backLeft.motorTorque = 50;
        frontLeft.steerAngle = 20;
        TouchAt(GasX, GasY, TouchPhase.Began);
        TouchAt(GasX, GasY, TouchPhase.Stationary);
        Assert.True(car.rigidbody.isKinematic);
        Assert.Equal(0, backLeft.motorTorque);
        Assert.Equal(0, frontLeft.steerAngle);
        Assert.Empty(GUI.drawn);
    }
}

public class WheelTests : SceneTest
{
    WheelAlignment_Script Wheel(float height)
    {
        // A ground plane at y 0, with collider radius 0.3 and suspension travel 0.2, sets the
        // expected heights below.
        Make("Ground").AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);
        WheelCollider collider = Make("Collider", 0, height, 0).AddComponent<WheelCollider>();
        collider.radius = 0.3f;
        collider.suspensionDistance = 0.2f;
        WheelAlignment_Script wheel = Make("Wheel").AddComponent<WheelAlignment_Script>();
        wheel.CorrespondingCollider = collider;
        wheel.slipEmitter = wheel.gameObject.AddComponent<ParticleEmitter>();
        Begin();
        return wheel;
    }

    [Fact]
    public void WheelSitsOneRadiusAboveTheGroundAndSpins()
    {
        WheelAlignment_Script wheel = Wheel(0.5f);
        wheel.CorrespondingCollider.rpm = 60;
        Frame();
        // The collider at height 0.5 reaches the ground, so the wheel rests one radius up, at y
        // 0.3.
        Assert.Equal(0.3f, wheel.transform.position.y, 4);
        // 60 rpm is 360° a second, and at the fixed deltaTime of 0.02 that comes to 7.2° per
        // frame.
        Assert.Equal(7.2f, wheel.GetRotationValue(), 4);
        Assert.Equal(new Vector3(0, 0, 0), WheelAlignment_Script.moveDist);
        Assert.True(wheel.IsOnGround());
    }

    [Fact]
    public void WheelHangsAtFullSuspensionWithNoGround()
    {
        WheelAlignment_Script wheel = Wheel(5);
        Frame();
        // With no ground in reach, the wheel hangs the full suspension travel below the collider:
        // 5 − 0.2 = 4.8.
        Assert.Equal(4.8f, wheel.transform.position.y, 4);
        Assert.False(wheel.IsOnGround());
    }

    [Fact]
    public void SlipOverTwoStartsTheEmitter()
    {
        WheelAlignment_Script wheel = Wheel(0.5f);
        // A slip of magnitude 2.5 is over 2, so its sign does not matter, and 1.5 stays under 2
        // and stops the emitter.
        wheel.CorrespondingCollider.groundHit.sidewaysSlip = -2.5f;
        Frame();
        Assert.True(wheel.slipEmitter.emit);
        wheel.CorrespondingCollider.groundHit.sidewaysSlip = 1.5f;
        Frame();
        Assert.False(wheel.slipEmitter.emit);
    }
}
