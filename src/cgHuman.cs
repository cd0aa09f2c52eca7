/*
 * Moves a character controller toward waypoints that cgWayPoint supplies, keyed by "Human" and
 * human_id. Awake resets the state and starts the idle clip. InitDynamichuman puts the character
 * at its first waypoint, takes one step toward the next, and sets humanState and subState. Each
 * call to UpdateWithTargetPosition turns the body toward the target and moves it one frame's
 * distance.
 */
using System;
using UnityEngine;

[Serializable]
public class cgHuman : MonoBehaviour
{
	public Animation anim;
	public CharacterController controller;
	public Transform RootPlayerPosition;
	public float speed = 6f;
	public int human_id = 1;
	public int humanState = 0;
	public float smooth = 0.5f;
	public float TriggerDistance = 25;
	public bool hasTriggable = false;
	public int scenario_id;
	private float gravity = 20f;
	private bool hasWheelContact = false;
	private bool hasTriger = false;
	private Vector3 firstWayPoint;
	private Vector3 activeWayPoint;
	private Vector3 currentWayPoint;
	private Vector3 relativePos;
	private Quaternion Trotation;
	private float dist;
	private float frontObjectDistance = 0;
	private float frontObjectDistanceX = 0;
	private float frontObjectDistanceZ = 0;
	private int subState = 0;
	private MessageData msgData = new MessageData();
	public void Awake()
	{
		humanState = 0;
		human_id = 0;
		anim.Play("idle");
		controller.radius = 0.6f;
		controller.stepOffset = 0.01f;
	}

	public void InitDynamichuman()
	{
		// Awake sets human_id to 0, so this only runs after a caller has set an id of 1 or more.
		if (human_id < 1)
			return;
		firstWayPoint = cgWayPoint.GetInitPosition("Human", human_id);
		firstWayPoint.y = 0.1f;
		transform.position = firstWayPoint;
		anim.Play("idle");
		activeWayPoint = cgWayPoint.GetNextWayPoint("Human", human_id);
		UpdateWithTargetPosition(activeWayPoint);
		humanState = 3;
		// subState is 0 only when the character is triggerable and has a player reference.
		// Otherwise it is 1.
		if (hasTriggable && RootPlayerPosition != null)
			subState = 0;
		else
			subState = 1;
	}

	public void UpdateWithTargetPosition(Vector3 Direction)
	{
		Vector3 moveDirection = default (Vector3);
		// Forward speed is added only while grounded. In the air, the move holds only the gravity
		// term.
		if (controller.isGrounded)
		{
			moveDirection = new Vector3(0, 0, 1);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
		}
		relativePos = Direction - transform.position;
		if (relativePos != new Vector3(0, 0, 0))
		{
			Trotation = Quaternion.LookRotation(relativePos);
			var angles = Trotation.eulerAngles;
			// Clearing pitch and roll leaves just the yaw, so the body turns without tilting
			// toward targets above or below it.
			angles.x = 0;
			Trotation.eulerAngles = angles;
			angles = Trotation.eulerAngles;
			angles.z = 0;
			Trotation.eulerAngles = angles;
			// The Slerp fraction is smooth times deltaTime. For example, 0.5 × 0.02 s gives 0.01,
			// so each frame covers one percent of the remaining turn.
			transform.rotation = Quaternion.Slerp(transform.rotation, Trotation, smooth * Time.deltaTime);
		}

		// Gravity is not carried between calls, because moveDirection is rebuilt on every call.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
	}

	public void Main()
	{

	}

}
