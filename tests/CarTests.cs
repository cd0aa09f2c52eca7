/*
 * Tests the player's car, its camera and the car parameter file in a scene built by Sim.Vienna.
 * Each test sets axes, buttons, keys, wheel rpm, velocities or file text. It then advances the
 * engine with Engine.Frame or Engine.Run, or sends a message. Finally it checks wheel torques,
 * steering and friction, the readouts, positions and the values read from the file. Tests share
 * static state such as Input, cgDacota3D fields and the current culture, so each one starts by
 * calling Sim.Vienna.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's car: Car, Wheel, RestartWhenStuck, PlayerCamera and PlayerControl's parameters.
public class CarTests
{
	static GameObject PlayerCar => GameObject.Find("R_Player_Car");
	static WheelCollider[] Wheels => PlayerCar.GetComponentsInChildren<WheelCollider>();

	/// <summary>
	/// Sets the same rpm on every wheel collider and the body's velocity, then runs one frame.
	/// addedForce is cleared first so that what a test reads afterwards, such as the down pressure,
	/// is the force of this frame alone.
	/// </summary>
	static void Drive(float rpm, Vector3 velocity)
	{
		foreach (var wheel in Wheels)
			wheel.rpm = rpm;
		PlayerCar.rigidbody.velocity = velocity;
		PlayerCar.rigidbody.addedForce = Vector3.zero;
		Engine.Frame();
	}

	[Fact]
	public void AxesAndJumpDriveTheWheelsAndTheReadouts()
	{
		Sim.Vienna(0.1f);
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", 0.5f);
		Drive(600, Vector3.zero);
		var wheels = Wheels;
		// At 0 km/h the whole 45-degree range applies, and the 0.5 axis gives 22.5 on the first
		// two wheels only; the other two do not steer.
		Assert.Equal(new[] { 22.5f, 22.5f, 0, 0 }, wheels.Select(w => w.steerAngle));
		// 600 rpm at the wheels is 2052 at the motor; the torque curve gives 457.53, over the differential 133.78.
		Assert.All(wheels, w => Assert.Equal(133.78f, w.motorTorque, 2));
		Assert.All(wheels, w => Assert.Equal(0, w.brakeTorque));
		Assert.Equal("2052\trpm", Sim.Get<GUIText>("uiMotorRpm").text);
		Assert.Equal("0.0\tkm/h", Sim.Get<GUIText>("uiSpeed").text);
		// 600 rpm turns the graphical wheel 72 degrees in a frame of 0.02 s.
		Assert.Equal(72, GameObject.Find("Graphic_Wheel_Back_Left").transform.localEulerAngles.x, 2);
		// The front graphical wheel shows the collider's 22.5-degree steer on its y angle.
		Assert.Equal(22.5f, GameObject.Find("Graphic_Wheel_Front_Left").transform.localEulerAngles.y, 2);
		// Holding Jump puts 400 brake torque on every wheel, although the pedal axis is still
		// fully forward.
		Input.HoldButton("Jump");
		Drive(600, new Vector3(0, 0, 20));
		Assert.All(wheels, w => Assert.Equal(400, w.brakeTorque));
		// 20 m/s times 3.6 is 72.0 km/h.
		Assert.Equal("72.0\tkm/h", Sim.Get<GUIText>("uiSpeed").text);
		// Down pressure at 20 m/s: 20^1.2 * 0.5.
		Assert.Equal(-18.2f, PlayerCar.rigidbody.addedForce.y, 1);
	}

	[Fact]
	public void SteeringNarrowsWithSpeedAndThePedalBrakesAgainstTheRotation()
	{
		Sim.Vienna(0.1f);
		Input.SetAxis("Horizontal", 0.5f);
		Input.SetAxis("Vertical", 0.05f);
		Drive(600, new Vector3(0, 0, 20));
		// 72 km/h of highSpeed 100 blends 45 towards 10 by 0.72: 19.8 degrees, half of it steered.
		Assert.Equal(9.9f, Wheels[0].steerAngle, 3);
		Assert.All(Wheels, w => Assert.Equal(0, w.motorTorque + w.brakeTorque));
		Drive(600, new Vector3(0, 0, 60));
		// At 60 m/s, or 216 km/h, well past highSpeed 100, the range stays at its 10-degree end,
		// and half of it is 5.
		Assert.Equal(5, Wheels[0].steerAngle, 3);
		Input.SetAxis("Vertical", 1);
		// The pedal is forward while the wheels turn backward at -600 rpm, so every wheel brakes
		// with 100 and gets no motor torque.
		Drive(-600, Vector3.zero);
		Assert.All(Wheels, w => Assert.Equal(100, w.brakeTorque));
		Assert.All(Wheels, w => Assert.Equal(0, w.motorTorque));
		// At the ratio above, 600 to 2052, a wheel rpm of 3000 would be 10260 at the motor, but
		// the readout stops at 6000.
		Drive(3000, Vector3.zero);
		Assert.Equal("6000\trpm", Sim.Get<GUIText>("uiMotorRpm").text);
	}

	[Fact]
	public void ForwardSlipLowersTheGripOfTheWheelItFlipsForFrontWheels()
	{
		Sim.Vienna(0.1f);
		foreach (var wheel in Wheels)
			wheel.groundHit = new WheelHit { forwardSlip = 0.5f };
		Drive(0, Vector3.zero);
		// Slip 0.5 squared is 0.25: forward stiffness 1 / 3.5, sideways its fourth power.
		Assert.Equal(1 / 3.5f, Wheels[2].forwardFriction.stiffness, 4);
		Assert.Equal(Mathf.Pow(1 / 3.5f, 4), Wheels[2].sidewaysFriction.stiffness, 4);
		// The first wheel, a steered one, keeps full grip for the same slip.
		Assert.Equal(1, Wheels[0].forwardFriction.stiffness);
		Assert.Equal(1, Wheels[0].sidewaysFriction.stiffness);
	}

	[Fact]
	public void StuckCarGoesBackToTheStartAfterTheTimeLimit()
	{
		Sim.Vienna();
		var car = PlayerCar.transform;
		car.position = new Vector3(5, 1, 5);
		car.eulerAngles = new Vector3(0, 90, 10);
		PlayerCar.rigidbody.angularVelocity = new Vector3(1, 0, 0);
		Drive(100, Vector3.zero);
		// After 4.9 s the tilted, turning car is still not put back. The next 0.2 s take it past
		// the limit, and it is reset to StartPosition with both velocities cleared.
		Engine.Run(4.9f);
		Assert.Equal(new Vector3(5, 1, 5), car.position);
		Engine.Run(0.2f);
		var start = GameObject.Find("StartPosition").transform;
		Assert.Equal(start.position, car.position);
		Assert.Equal(start.eulerAngles, car.eulerAngles);
		Assert.Equal(Vector3.zero, PlayerCar.rigidbody.velocity);
		Assert.Equal(Vector3.zero, PlayerCar.rigidbody.angularVelocity);
	}

	[Fact]
	public void AirborneCarWithoutStartIsLiftedAndLevelledAndAMovingCarIsNotStuck()
	{
		Sim.Vienna();
		// Without a start position the reset can only act on the car where it is.
		PlayerCar.GetComponent<RestartWhenStuck>().startPosition = null;
		var car = PlayerCar.transform;
		car.position = new Vector3(5, 1, 5);
		// A forward velocity of 3 m/s keeps the car from counting as stuck for all 6 seconds, even
		// at a fixed spot.
		Drive(100, new Vector3(0, 0, 3));
		Engine.Run(6);
		Assert.Equal(new Vector3(5, 1, 5), car.position);
		car.eulerAngles = new Vector3(0, 90, 10);
		// With every wheel off the ground, the car is reset after 5.1 s: it is lifted 3 units,
		// from y 1 to 4, and all its angles are set to zero.
		foreach (var wheel in Wheels)
			wheel.isGrounded = false;
		Engine.Run(5.1f);
		Assert.Equal(new Vector3(5, 4, 5), car.position);
		Assert.Equal(Vector3.zero, car.eulerAngles);
	}

	[Fact]
	public void CameraFollowsItsTargetAndKeyHCyclesTheViews()
	{
		Sim.Vienna(0);
		cgDacota3D.playercameraMode = 0;
		Engine.Frame();
		var camera = GameObject.Find("PlayerCamera").transform;
		var view = camera.GetComponent<PlayerCamera>();
		Assert.Equal(1, view.modeDisplay);
		Assert.True(view.carinteriormesh.enabled);
		// The distance is taken in the ground plane only, with both y values set to 0, so the
		// camera's height does not count.
		Assert.Equal(0.65f, Vector3.Distance(new Vector3(camera.position.x, 0, camera.position.z), new Vector3(-20, 0, -40)), 3);
		var toCar = new Vector3(-20, 1, -40) - camera.position;
		// The camera looks along the line to the point (-20, 1, -40): its forward direction
		// matches the normalized direction to within 1e-4.
		Assert.True(Vector3.Distance(toCar.normalized, camera.TransformDirection(Vector3.forward)) < 1e-4f);
		// Each press of h moves the view one step, from 1 to 2 and then to 0, and each view shows
		// or hides its own set of meshes.
		Input.PressKey("h");
		Engine.Frame();
		Assert.Equal(2, view.modeDisplay);
		Assert.False(view.carbodymesh.enabled || view.carinteriormesh.enabled || view.fwl_mesh.enabled);
		Input.PressKey("h");
		Engine.Frame();
		Assert.Equal(0, view.modeDisplay);
		Assert.True(view.carbodymesh.enabled && view.fwl_mesh.enabled && !view.carinteriormesh.enabled);
		Assert.Equal(new Vector3(0, -0.8f, 0.2f), view.carmesh.localPosition);
		// Mode 2 has become 3 after one frame. The camera then hides the autonomous car's meshes
		// and follows R_AutoCar at the same ground distance of 0.65.
		cgDacota3D.playercameraMode = 2;
		Engine.Frame();
		Assert.Equal(3, cgDacota3D.playercameraMode);
		Assert.False(view.autoC_body_mesh.enabled || view.autoC_plq_mesh.enabled || view.autoC_fwl_mesh.enabled);
		var autoCar = GameObject.Find("R_AutoCar").transform.position;
		Assert.Equal(0.65f, Vector3.Distance(new Vector3(camera.position.x, 0, camera.position.z), new Vector3(autoCar.x, 0, autoCar.z)), 3);
	}

	[Fact]
	public void CarParametersFileSetsEveryKey()
	{
		// The files' dotted decimals read the same where the decimal separator is a comma.
		var culture = CultureInfo.CurrentCulture;
		// CurrentCulture belongs to the current thread. It is restored in finally so that later
		// tests on the same thread still parse with the old separator, even when an assert fails.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Sim.Vienna();
			// The car file also sets values on the autonomous car, a pedestrian, a traffic light
			// and the fog, as the asserts below show.
			PlayerCar.SendMessage("ReadCarParameter");
			var control = PlayerCar.GetComponent<PlayerControl>();
			Assert.Equal(new[] { 65, 800, 0.2f }, new[] { control.cam.fieldOfView, control.cam.farClipPlane, control.cam.nearClipPlane });
			Assert.Equal(1.1f, control.CarHead.localPosition.y);
			Assert.Equal(1.2f, control.autoCarHead.localPosition.y);
			Assert.Equal(7, Sim.Get<cgVehicule>("R_AutoCar").wheelForce);
			Assert.All(GameObject.Find("R_AutoCar").GetComponentsInChildren<AudioSource>(), a => Assert.Equal((0.6f, 0.9f), (a.volume, a.pitch)));
			Assert.Equal(0.7f, control.audioBlinker_Right.volume);
			Assert.Equal((1.5f, 0.5f, true), (PlayerCar.rigidbody.drag, PlayerCar.rigidbody.angularDrag, PlayerCar.rigidbody.useConeFriction));
			Assert.Equal((12f, 120f, 60f), (control.brakeStrength, control.handBrakeStrength, control.highSpeed));
			Assert.All(Wheels, w => Assert.Equal((0.9f, 0.8f), (w.forwardFriction.stiffness, w.sidewaysFriction.stiffness)));
			Assert.Equal(new Vector3(0, -0.9f, 0.9f), control.carmesh.localPosition);
			Assert.Equal(180, control.carmesh.localEulerAngles.y, 3);
			Assert.Equal(new Vector3(1, 1, 1.1f), control.carmesh.localScale);
			Assert.Equal(0.01f, RenderSettings.fogDensity);
			Assert.Equal(2.1f, Sim.Get<cgHuman>("Human_5").speed);
			Assert.Equal(-1.1f, GameObject.Find("TrafficLight_id1").transform.position.y);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void CarFileHoldsTheAutoCarPitchAtHalfAndSkipsOtherLineLengths()
	{
		// The data set's zCar_Param.txt holds these four lines only, and its lambda ignores its
		// argument.
		Sim.Vienna(0.1f, Sim.Data("zCar_Param.txt", _ => "Field_of_view 20\nautoCarPitch 0.2\nField_of_view  30\nfarClipPlane 1 2\n"));
		PlayerCar.SendMessage("ReadCarParameter");
		// A pitch of 0.2 in the file comes out as 0.5 on every audio source of the autonomous car.
		Assert.All(GameObject.Find("R_AutoCar").GetComponentsInChildren<AudioSource>(), a => Assert.Equal(0.5f, a.pitch));
		var camera = PlayerCar.GetComponent<PlayerControl>().cam;
		// Neither the 30 nor the 1 2 of the three-field lines reaches the camera; the doubled
		// space gives one of those lines a third field.
		Assert.Equal((60f, 1000f), (camera.fieldOfView, camera.farClipPlane));
		// With no friction keys in the file, the wheels keep a stiffness of 1.
		Assert.All(Wheels, w => Assert.Equal((1f, 1f), (w.forwardFriction.stiffness, w.sidewaysFriction.stiffness)));
	}
}
