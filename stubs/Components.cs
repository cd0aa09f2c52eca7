// Stand-in for the built-in components and assets of the Unity 4 engine (UnityEngine.dll). There is no
// physics, sound or drawing: each only holds what is set on it. A WheelCollider's rpm, isGrounded and
// ground hit are set by whoever drives the stand-in; Rigidbody adds up the forces it is given.
using System;

namespace UnityEngine
{
	public enum ForceMode { Acceleration }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float mass { get; set; } = 1;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool useConeFriction { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; }
		public Quaternion inertiaTensorRotation { get; set; }
		// Not in the engine: the sum of the world forces given to the body, which no physics applies here.
		public Vector3 addedForce { get; set; }

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		/// <summary>
		/// Both force methods only add to addedForce: the position and mode are ignored and nothing
		/// moves. In Unity the physics step turns the force into motion, and AddForceAtPosition
		/// also adds a torque from the offset.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => addedForce += force;
		public void AddRelativeForce(float x, float y, float z) => addedForce += rotation * new Vector3(x, y, z);
		public void WakeUp() { }
	}

	public class ConstantForce : Component
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
	}

	public class Collider : Component
	{
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public struct WheelHit
	{
		public float forwardSlip, sidewaysSlip;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness { get; set; }
	}

	public class WheelCollider : Collider
	{
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float steerAngle { get; set; }
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; set; } = 0.3f;
		public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1 };
		public float rpm { get; set; }
		public bool isGrounded { get; set; }
		// Not in the engine: what GetGroundHit answers while the wheel is grounded.
		public WheelHit groundHit { get; set; }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = groundHit;
			return isGrounded;
		}
	}

	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float stepOffset { get; set; } = 0.3f;
		public bool isGrounded { get; set; }

		/// <summary>
		/// This stub shifts the transform by the whole motion, with no collision, step or slope
		/// handling, and leaves isGrounded as it was. Unity's Move slides along colliders, updates
		/// isGrounded and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion) => transform.position += motion;
	}

	public class Collision
	{
		public Collider collider { get; set; }
	}

	public class Animation : Behaviour
	{
		public string playing { get; private set; }

		public void Play() => playing = "default";
		public void Play(string animation) => playing = animation;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public float rolloffFactor { get; set; } = 1;
		public float maxVolume { get; set; } = 1;

		public void Stop() { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 0.5f;
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = string.Empty;
		public Vector2 pixelOffset { get; set; }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
	}

	public class GUISkin : Object { }

	public class Texture2D : Object { }

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static float fogDensity { get; set; }
		public static Color ambientLight { get; set; }
	}
}
