using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the simulator on the stand-in engine: loads the intro, then runs one frame for each line of
/// standard input (see README), and prints the screen at the end.
/// </summary>
public static class Program
{
	public static int Main()
	{
		Scenes.Register();
		Engine.LoadLevel("Intro");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words[0] == "wait")
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words.Length == 1 && words[0] == "show")
				Show();
			else
			{
				foreach (var word in words)
					Press(word);
				Engine.Frame();
			}
		}
		Show();
		return 0;
	}

	static void Press(string word)
	{
		var parts = word.Split('=');
		if (parts[0] == "Horizontal" || parts[0] == "Vertical")
			Input.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
		else if (word == "Jump")
			Input.HoldButton(word);
		else if (parts[0] == "select")
			GUI.selection = int.Parse(parts[1]);
		else if (word == "click")
			GUI.click = true;
		else
			Input.PressKey(word);
	}

	// The level and its time, the enabled GUITexts with their text and GUITextures, and what OnGUI drew.
	static void Show()
	{
		Console.WriteLine("== {0} at {1:F2} s ==", Application.loadedLevelName, Time.timeSinceLevelLoad);
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (text.enabled)
				Console.WriteLine("{0}: {1}", text.name, text.text.TrimEnd('\n').Replace("\n", "\n    "));
		foreach (GUITexture texture in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture)))
			if (texture.enabled)
				Console.WriteLine("{0} (texture)", texture.name);
		foreach (var drawn in GUI.drawn)
			Console.WriteLine("gui {0}", drawn);
	}
}
