/*
 * Restarts the car when it has been airborne or stuck for longer than stuckTimeLimit seconds.
 * Update relies on the wheels array, which Main fills from child WheelColliders. Each frame with a
 * grounded wheel and no stuck condition clears the timer. Otherwise the timer grows until ResetCar
 * moves the car and stops it.
 */
using UnityEngine;
using System;

[Serializable]
public class RestartWhenStuck : MonoBehaviour
{
	//set stuck time to five seconds
	public float stuckTimeLimit = 5;

	public Transform startPosition;

	//counter for time limit
	private float stuckTime = 0;

	private Component[] wheels;

	public void Update()
	{
		if (IsAnyWheelGrounded() && !IsCarStuck())
		{
			stuckTime = 0;
			return;
		}
		stuckTime += Time.deltaTime;
		//if stuck then restart
		if (stuckTime > stuckTimeLimit)
		{
			ResetCar();
			stuckTime = 0;
		}
	}

	public bool IsCarStuck()
	{
		var averageRotationSpeed = 0f;
		foreach (WheelCollider wheelcollider in wheels)
		{
			averageRotationSpeed += Mathf.Abs(wheelcollider.rpm);
		}
		averageRotationSpeed /= wheels.Length;
		// The result is true only when the wheels average over 10 rpm while the body moves slower
		// than 0.1 m/s (sqrMagnitude 0.01), meaning the wheels spin in place.
		var isMoving = averageRotationSpeed > 10;
		if (averageRotationSpeed > 10)
		{
			isMoving = rigidbody.velocity.sqrMagnitude < 0.01f;
		}
		return isMoving;
	}

	public bool IsAnyWheelGrounded()
	{
		foreach (WheelCollider wheelcollider in wheels)
		{
			if (wheelcollider.isGrounded)
			{
				return true;
			}
		}
		return false;
	}

	//restarts the car when its stuck
	public void ResetCar()
	{
		if (startPosition)
		{
			transform.position = startPosition.position;
			transform.rotation = startPosition.rotation;
		}
		else
		{
			// Without a start point the car is lifted 3 units and set upright at its current
			// place.
			transform.position = transform.position + new Vector3(0, 3, 0);
			transform.rotation = Quaternion.identity;
		}
		// Clearing both velocities stops leftover motion from carrying on after the reset.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}

	public void Main()
	{
		wheels = GetComponentsInChildren(typeof(WheelCollider));
	}
}
