// Stand-in for the object model of the Unity 4 engine (UnityEngine.dll): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform. Only what the scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		// As in the engine, a destroyed object tests false and equals null.
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Clones a game object with its children and components, field values copied and references into
		/// the original's hierarchy pointed at the clone's own parts. The clone's scripts get Main, Awake
		/// and OnEnable at once, and Start before their first frame.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// A component passed as the original fails this cast, unlike Unity, which clones that
			// component's whole game object and returns the copied component.
			var source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var clone = CloneTree(source.transform, null, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return Wake(source, clone, map);
		}

		static GameObject Wake(GameObject source, GameObject clone, Dictionary<Object, Object> map)
		{
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is GameObject || pair.Key is Transform)
					continue;
				for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			foreach (var script in clone.GetComponentsInChildren<MonoBehaviour>())
			{
				script.awoken = script.started = false;
				Engine.Awaken(script);
			}
			return clone;
		}

		static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			map[source.gameObject] = copy;
			map[source] = copy.transform;
			copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = source.localPosition;
			copy.transform.localRotation = source.localRotation;
			copy.transform.localScale = source.localScale;
			foreach (var c in source.gameObject.components)
				if (!(c is Transform))
					map[c] = copy.AddComponent(c.GetType());
			foreach (var child in source.children.ToList())
				CloneTree(child, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Here the object is removed at once: its children are destroyed, its components are
		/// marked, and it leaves the scene within this call. Unity instead delays Destroy until
		/// after the current frame's update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject g)
			{
				foreach (var child in g.transform.children.ToList())
					Destroy(child.gameObject);
				foreach (var c in g.components)
					c.destroyed = true;
				g.transform.SetParentLocal(null);
				Engine.objects.Remove(g);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
			if (obj != null)
				obj.destroyed = true;
		}

		/// <summary>
		/// Only the components of scene objects are searched, so asking for GameObject gives an
		/// empty array here, unlike Unity, which returns the game objects too.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.SceneObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		// A prefab is an object that the scene only refers to: it is neither found nor run; its clones are.
		internal bool isPrefab;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component[] GetComponentsInChildren(Type type)
		{
			var found = components.Where(type.IsInstanceOfType).ToList();
			foreach (var child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var script in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(script, methodName, value);
		}

		/// <summary>
		/// The name is compared whole, so a '/' is not read as a path, unlike Unity, which walks
		/// such paths through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public ConstantForce constantForce => GetComponent<ConstantForce>();
		public GUIText guiText => GetComponent<GUIText>();

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentsInChildren(type).FirstOrDefault();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		// Turning on an awakened script calls its OnEnable, as the engine does.
		public bool enabled
		{
			get => isEnabled;
			// Turning a script off calls nothing here, unlike Unity, which calls OnDisable.
			set
			{
				bool turnedOn = value && !isEnabled;
				isEnabled = value;
				if (turnedOn && this is MonoBehaviour script && script.awoken)
					Engine.Call(script, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// As in the engine, a new parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var p = position;
				var r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 point)
		{
			if (point != position)
				rotation = Quaternion.LookRotation(point - position);
		}
	}
}
