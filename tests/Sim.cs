using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes with the shipped data, or with a copy of it changed by a test.</summary>
static class Sim
{
	static Sim() => Scenes.Register();

	public static readonly string Shipped = AppContext.BaseDirectory;

	// Loads "Vienna" and runs its start-up to the end (7 s), or the seconds given.
	public static void Vienna(float seconds = 7.1f, string dataPath = null)
	{
		Application.dataPath = dataPath ?? Shipped;
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Engine.LoadLevel("Vienna");
		Engine.Run(seconds);
	}

	// A copy of the shipped data in a new folder, with one file replaced by what edit makes of it.
	public static string Data(string file, Func<string, string> edit)
	{
		var dir = Path.Combine(Path.GetTempPath(), "sim-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
		foreach (var f in Directory.GetFiles(Path.Combine(Shipped, "Plugins")))
			File.Copy(f, Path.Combine(dir, "Plugins", Path.GetFileName(f)));
		var path = Path.Combine(dir, "Plugins", file);
		File.WriteAllText(path, edit(File.ReadAllText(path)));
		return dir;
	}

	public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
