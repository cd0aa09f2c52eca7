// Stand-in for the Perlin and SmoothRandom scripts of the engine's standard assets, as initGame uses them.
using UnityEngine;

public class Perlin
{
}

public static class SmoothRandom
{
	// A smooth offset, each axis in -1..1, that changes with Time.time * speed: the mean of two sine
	// waves of unrelated frequencies, with another phase for each axis.
	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * speed;
		return new Vector3(Wave(t, 0), Wave(t, 2.1f), Wave(t, 4.3f));
	}

	static float Wave(float t, float phase) => (Mathf.Sin(t * 1.37f + phase) + Mathf.Sin(t * 2.91f + 1.7f * phase)) / 2;
}
