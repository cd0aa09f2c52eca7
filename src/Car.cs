/*
 * Drives the car each physics step from player input. Start must run first, since it gathers the
 * child Wheel components and lowers the centre of mass. FixedUpdate then works out steering that
 * narrows as speed rises, and chooses between motor torque and braking from the pedal direction
 * against the average rpm of the driven wheels. It passes one set of values to every Wheel through
 * UpdateWheel. ApplyDownPressure adds speed-dependent downforce at a point shifted sideways by
 * smoothed slip.
 */
using System;
using UnityEngine;

[Serializable]
public class Car : MonoBehaviour
{
	public float motorMinTorque = 300;

	public float motorMaxTorque = 475;

	public float motorRpmRange = 6000;

	public float brakeStrength = 100;

	public float handBrakeStrength = 400;

	public float lowSpeedSteerAngle = 45;

	public float highSpeedSteerAngle = 10;

	public float highSpeed = 100;

	public float massCenterY = -0.1f;

	public float downPressureFactor = 0.5f;

	private float minRpm = 1500 * 0;

	private float gearRatio = 1f;

	public float differentialRatio = 3.42f;

	public GUIText uiSpeed;

	public GUIText uiMotorRpm;

	private Component[] wheels;

	private float curMotorRpm = 0f;

	private float smoothSidewaysSlip = 0f;

	private float smoothForwardSlip = 0f;

	/// <summary>
	/// Downward acceleration limit: Mathf.Max against this negative value keeps the less negative
	/// number, so the downforce never exceeds 1500 in magnitude.
	/// </summary>
	private float maxDownPressureForce = -1500;

	public void Start()
	{
		wheels = GetComponentsInChildren(typeof(Wheel));
		rigidbody.centerOfMass = new Vector3(0f, massCenterY, 0f);
	}

	public void FixedUpdate()
	{
		// Converts m/s to km/h, e.g. 10 m/s gives 36.
		var carSpeed = rigidbody.velocity.magnitude * 3600 / 1000;
		var handbrake = 0f;
		if (Input.GetButton("Jump")) handbrake = handBrakeStrength;
		var rpm = ComputeRpmFromWheels();
		// Lerp clamps t to 0..1, so at or above highSpeed the angle stays at highSpeedSteerAngle;
		// at 50 km/h with the defaults it is 45 + (10 - 45) * 0.5 = 27.5 degrees.
		var steerAngle = Mathf.Lerp(lowSpeedSteerAngle, highSpeedSteerAngle, carSpeed / highSpeed);
		var input = Input.GetAxis("Horizontal");
		var steer = input * steerAngle;
		ApplyDownPressure();
		var motor = 0f;
		var brake = 0f;
		var accelerationPedal = Input.GetAxis("Vertical");
		// Besides returning torque, this updates curMotorRpm, which the rpm readout below
		// displays.
		var torque = ComputeAxisTorque(Mathf.Abs(accelerationPedal));
		if (Mathf.Abs(accelerationPedal) > 0.1f)
		{
			// A pedal pushed against the wheels' rotation, such as reverse while rolling forward,
			// brakes instead of driving.
			if (rpm * accelerationPedal < 0)
			{
				brake = brakeStrength;
			}
			else
			{
				motor = accelerationPedal * torque;
			}
		}
		var localVelocity = Quaternion.Inverse(rigidbody.rotation) * rigidbody.velocity;
		foreach (Wheel wheel in wheels)
		{
			wheel.UpdateWheel(handbrake, motor, brake, steer, localVelocity);
		}
		if (uiSpeed != null) uiSpeed.text = carSpeed.ToString("f1") + "\tkm/h";
		if (uiMotorRpm != null) uiMotorRpm.text = curMotorRpm.ToString("f0") + "\trpm";
	}

	public void ApplyDownPressure()
	{
		var groundedWheelCount = 0;
		var sidewaysSlip = 0f;
		var forwardSlip = 0f;
		foreach (Wheel wheel in wheels)
		{
			if (((WheelCollider)wheel.collider).isGrounded)
			{
				groundedWheelCount++;
				var wheelCollider = (WheelCollider)wheel.collider;
				wheelCollider.GetGroundHit(out WheelHit groundHit);
				sidewaysSlip += groundHit.sidewaysSlip;
				forwardSlip += groundHit.forwardSlip;
			}
		}
		if (groundedWheelCount != 0)
		{
			sidewaysSlip /= groundedWheelCount;
			forwardSlip /= groundedWheelCount;
		}
		var smoothFactor = Time.deltaTime * 5f;
		smoothSidewaysSlip = Mathf.Lerp(smoothSidewaysSlip, sidewaysSlip, smoothFactor);
		smoothForwardSlip = Mathf.Lerp(smoothForwardSlip, forwardSlip, smoothFactor);
		if (groundedWheelCount != 0)
		{
			var downPressure = new Vector3(0, 0, 0);
			// Grows a little faster than speed, e.g. 20 m/s gives 20^1.2 ≈ 36.4, times 0.5 is
			// about -18.2.
			downPressure.y = Mathf.Pow(rigidbody.velocity.magnitude, 1.2f) * -1 * downPressureFactor;
			downPressure.y = Mathf.Max(downPressure.y, maxDownPressureForce);
			var frictionForceOffset = new Vector3(0, 0, 0);
			frictionForceOffset.x = smoothSidewaysSlip / 5f;
			// Squares the smoothed slip and gives it the opposite sign, so the force point moves
			// against the slip: 0.5 becomes -0.25, and -0.5 becomes 0.25.
			frictionForceOffset.x = Mathf.Sign(frictionForceOffset.x) * -1 * frictionForceOffset.x * frictionForceOffset.x;
			// Keeps the force point within half the body width; the cast needs the car's collider
			// to be a BoxCollider.
			var maxFrictionForceOffset = ((BoxCollider)collider).size.x / 2f;
			frictionForceOffset.x = Mathf.Clamp(frictionForceOffset.x, -maxFrictionForceOffset, maxFrictionForceOffset);
			var forcePoint = rigidbody.position + rigidbody.rotation * frictionForceOffset;
			downPressure = transform.TransformDirection(downPressure);
			rigidbody.AddForceAtPosition(downPressure, forcePoint, ForceMode.Acceleration);
		}
	}

	public float MotorTorqueCurve(float motorrpm)
	{
		// Maps 0..motorRpmRange onto -1..1, so the parabola peaks at half range: 3000 rpm gives
		// 475, while 0 or 6000 rpm gives 300.
		var x = motorrpm / motorRpmRange * 2 - 1;
		var forceFactor = 1 - x * x;
		return Mathf.Lerp(motorMinTorque, motorMaxTorque, forceFactor);
	}

	public float ComputeAxisTorque(float accelPedal)
	{
		var rpm = Math.Abs(ComputeRpmFromWheels());
		ComputeMotorRpm(rpm);
		var motorTorque = accelPedal * MotorTorqueCurve(curMotorRpm);
		return motorTorque / gearRatio / differentialRatio;
	}

	public void ComputeMotorRpm(float rpm)
	{
		// With gearRatio 1, a wheel rpm of 500 gives 1710 motor rpm, capped at motorRpmRange.
		curMotorRpm = rpm * gearRatio * differentialRatio;
		curMotorRpm = Mathf.Min(curMotorRpm, motorRpmRange);
	}

	public float ComputeRpmFromWheels()
	{
		var rpm = 0f;
		var count = 0;
		foreach (Wheel wheel in wheels)
		{
			if (wheel.motorised)
			{
				rpm += ((WheelCollider)wheel.collider).rpm;
				count++;
			}
		}
		// With no motorised wheels the result stays 0.
		if (count != 0) rpm /= count;
		return rpm;
	}

	public void Main()
	{
	}
}
