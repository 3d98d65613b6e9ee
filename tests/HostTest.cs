using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene.
/// </summary>
public abstract class HostTest
{
	protected HostTest()
	{
		Host.Clear();
	}

	protected static void AssertNear(Vector2 expected, Vector2 actual, float tolerance = 0.001f)
	{
		Assert.Equal(expected.x, actual.x, tolerance);
		Assert.Equal(expected.y, actual.y, tolerance);
	}

	/// <summary>
	/// Runs that many seconds of frames at 60 a second.
	/// </summary>
	protected static void Wait(float seconds)
	{
		for (int frame = (int)System.Math.Round(seconds * 60); frame > 0; --frame)
		{
			Host.Step(1 / 60f);
		}
	}

	protected static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}
}
