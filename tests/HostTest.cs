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

	protected static void AssertNear(Vector2 expected, Vector2 actual)
	{
		Assert.Equal(expected.x, actual.x, 0.001f);
		Assert.Equal(expected.y, actual.y, 0.001f);
	}
}
