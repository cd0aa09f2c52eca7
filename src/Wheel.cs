/*
 * Runs one wheel for the car. UpdateWheel applies the motor, brake and steering values it is
 * given, then adjusts friction from slip and turns the visible wheel mesh. Start must run first to
 * cache the WheelCollider and the mesh's rest rotation.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(WheelCollider))]
public class Wheel : MonoBehaviour
{
	public bool steerable = false;

	public bool motorised = true;

	public bool affectedByHandbrake = true;

	public bool frontWheel = false;

	//required variables
	public Transform graphicalWheel;

	private Quaternion originalRotation;

	//variables to handle graphical wheel rotation
	private float accumulatedSpin = 0f;

	private WheelCollider wheelCollider;

	private float sideStiffnessSpeed = 0f;

	public void Start()
	{
		wheelCollider = (WheelCollider)collider;
		// A graphical wheel set to this transform would make the spin and steer rotation turn the
		// collider itself.
		if (graphicalWheel == transform)
		{
			Debug.Log("The graphical wheel may not reference the wheel itself. Otherwise the simulation will behave wrong.");
		}
		if (graphicalWheel) originalRotation = graphicalWheel.localRotation;
	}

	public void UpdateWheel(float handbrake, float motor, float brake, float steer, Vector3 relativeCarVelocity)
	{
		if (motorised) ((WheelCollider)collider).motorTorque = motor;
		//apply handbrake if can be affected by handbrake and hand brake input is higher than brake input
		if (affectedByHandbrake && handbrake > brake) brake = handbrake;
		((WheelCollider)collider).brakeTorque = brake;
		//apply steer angle to wheel collider
		if (steerable) ((WheelCollider)collider).steerAngle = steer;
		else steer = 0f;
		AdjustFriction(brake, relativeCarVelocity);
		UpdateGraphicalWheel(steer);
	}

	//Lowers sideways friction for smoother handling,
	//when slipping occurs.
	public void AdjustFriction(float brake, Vector3 relativeCarVelocity)
	{
		var forwardSlip = 0f;
		// Front wheels flip the slip sign; with no ground hit, slip stays 0.
		if (wheelCollider.GetGroundHit(out WheelHit wheelHit)) forwardSlip = wheelHit.forwardSlip * (!frontWheel ? 1f : -1f);
		// Squares while keeping the sign, so 0.5 becomes 0.25 and -0.5 becomes -0.25; only the
		// positive side can pass the 0.1 test.
		forwardSlip = Mathf.Abs(forwardSlip) * forwardSlip;
		var stiffness = 1f;
		if (forwardSlip > 0.1f)
		{
			// Slip 0.25 gives 1 / 3.5 ≈ 0.286 forward, and sideways 0.286^4 ≈ 0.0067, so grip
			// sideways drops much more than grip forward.
			stiffness = 1f / (forwardSlip * 10f + 1f);
			stiffness = Mathf.Clamp01(stiffness);
			// WheelFrictionCurve is a struct, so it is copied, changed and assigned back.
			var forwardFriction = wheelCollider.forwardFriction;
			forwardFriction.stiffness = stiffness;
			wheelCollider.forwardFriction = forwardFriction;
			var sidewaysFriction = wheelCollider.sidewaysFriction;
			sidewaysFriction.stiffness = Mathf.Pow(stiffness, 4f);
			wheelCollider.sidewaysFriction = sidewaysFriction;
		}
		else
		{
			// Full stiffness is restored every step once slip falls back.
			var forwardFriction2 = wheelCollider.forwardFriction;
			forwardFriction2.stiffness = 1f;
			wheelCollider.forwardFriction = forwardFriction2;
			var sidewaysFriction2 = wheelCollider.sidewaysFriction;
			sidewaysFriction2.stiffness = 1f;
			wheelCollider.sidewaysFriction = sidewaysFriction2;
		}
	}

	public void UpdateGraphicalWheel(float steer)
	{
		if (graphicalWheel == null) return;
		// Converts rpm to degrees for this frame, e.g. 60 rpm is 360 degrees a second; Repeat
		// keeps the total in 0..360.
		accumulatedSpin += (wheelCollider.rpm / 60f * 360f * Time.deltaTime);
		accumulatedSpin = Mathf.Repeat(accumulatedSpin, 360f);
		// Spin and steer are applied on top of the rest rotation saved in Start.
		graphicalWheel.localRotation = originalRotation * Quaternion.Euler(accumulatedSpin, steer, 0f);
	}

	public void Main()
	{
	}
}
