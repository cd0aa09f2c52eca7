// Stand-in for the frame loop and the static services of the Unity 4 engine (UnityEngine.dll): Time,
// Input, Screen, Application, Debug and GUI, and Engine, which is not in the engine's API: it is what the
// example and the tests use to load a scene built in code and to run its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		// The scenes by level name: each builds its objects and sets their fields, as the editor saved them.
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static GameObject Prefab(string name)
		{
			var prefab = new GameObject(name);
			prefab.isPrefab = true;
			return prefab;
		}

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.transform.root.gameObject.isPrefab).ToList();

		/// <summary>
		/// Replaces the scene: every object goes, the level's scene is built, then every script gets
		/// Main (the UnityScript body), Awake and OnEnable.
		/// </summary>
		public static void LoadLevel(string name)
		{
			foreach (var g in objects.ToList())
				Object.Destroy(g);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			Levels[name]();
			foreach (var script in Scripts())
				Awaken(script);
		}

		internal static void Awaken(MonoBehaviour script)
		{
			Call(script, "Main");
			Call(script, "Awake");
			script.awoken = true;
			if (script.enabled)
				Call(script, "OnEnable");
		}

		static List<MonoBehaviour> Scripts() => SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>
		/// One frame of a fixed 0.02 s: Start for the scripts that have not had it, then FixedUpdate, Update,
		/// LateUpdate and OnGUI on the enabled scripts; a level asked for by Application.LoadLevel is
		/// loaded at the end.
		/// </summary>
		public static void Frame()
		{
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Time.timeSinceLevelLoad += FrameTime;
			var scripts = Scripts();
			foreach (var script in scripts.Where(s => s.enabled && !s.started))
			{
				script.started = true;
				Call(script, "Start");
			}
			foreach (var step in new[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" })
				CallEnabled(scripts, step);
			// As in the engine, OnGUI runs for the input event, then again to repaint: the repaint is kept.
			GUI.drawn.Clear();
			GUI.selection = null;
			GUI.click = false;
			CallEnabled(scripts, "OnGUI");
			Input.EndFrame();
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		static void CallEnabled(List<MonoBehaviour> scripts, string method)
		{
			foreach (var script in scripts)
				if (script.enabled && !script.destroyed)
					Call(script, method);
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--)
				Frame();
		}

		// Calls the script's method of that name, public or not, with the value when it takes one.
		internal static void Call(MonoBehaviour script, string name, object value = null)
		{
			var key = (script.GetType(), name);
			if (!methods.TryGetValue(key, out var found))
				methods[key] = found = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).ToArray();
			var method = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
			if (method == null)
				return;
			try
			{
				method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Input
	{
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(string name) => down.Contains(name);
		public static bool GetKeyUp(string name) => up.Contains(name);
		public static bool GetButton(string name) => buttons.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0;

		// Not in the engine: the driver's input. A key goes down this frame and up the next; an axis is
		// held from now on; a button is held this frame.
		public static void PressKey(string name) => down.Add(name);
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void HoldButton(string name) => buttons.Add(name);

		internal static void EndFrame()
		{
			up = down;
			down = new HashSet<string>();
			buttons.Clear();
		}
	}

	public static class Screen
	{
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Application
	{
		// The folder of the running program, where src/Plugins/ is copied as Plugins/.
		public static string dataPath { get; set; } = AppContext.BaseDirectory;
		public static string loadedLevelName { get; internal set; }

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// Draws nothing: what OnGUI draws in a frame is kept in drawn. Button and SelectionGrid answer what
	/// the driver set for this frame.
	/// </summary>
	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static readonly List<string> drawn = new List<string>();
		public static int? selection;
		public static bool click;

		public static void Box(Rect position, string text) => drawn.Add("box " + text);
		public static void Label(Rect position, string text) => drawn.Add("label: " + text);

		public static string TextArea(Rect position, string text)
		{
			drawn.Add("text area: " + text);
			return text;
		}

		public static bool Button(Rect position, string text)
		{
			drawn.Add("button: " + text);
			return click;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			selected = selection ?? selected;
			drawn.Add(string.Format("grid of {0}, {1} a row: {2}; selected: {3}", texts.Length, xCount, string.Join(", ", texts), selected >= 0 && selected < texts.Length ? texts[selected] : "none"));
			return selected;
		}
	}
}
