/*
 * Drives SmoothInterpolator1D and SmoothInterpolator2D by hand, calling Interpolate with explicit
 * elapsed seconds and reading GetValue afterwards, so no host frames are stepped. Setup takes a
 * start, a target and a duration, with optional extras such as a curve or a mid value. Each test
 * checks that both dimensions behave the same way.
 */
using UnityEngine;
using Xunit;

public class InterpolatorTests : HostTest
{
	[Fact]
	public void TweensFromInitialToTargetAndStopsThere()
	{
		SmoothInterpolator1D interp = new SmoothInterpolator1D();
		// Over 2 s from 0 to 10, after 1 s the value is halfway at 5 and Interpolate returns
		// false. Another 1.5 s passes the duration, so it returns true and the value is exactly
		// 10.
		interp.Setup(0, 10, 2);
		Assert.False(interp.Interpolate(1));
		Assert.Equal(5, interp.GetValue(), 0.001f);
		Assert.True(interp.Interpolate(1.5f));
		Assert.Equal(10, interp.GetValue());
		Assert.True(interp.IsAtTarget());

		SmoothInterpolator2D interp_2d = new SmoothInterpolator2D();
		interp_2d.Setup(new Vector2(0, 0), new Vector2(4, 2), 2);
		interp_2d.Interpolate(1);
		AssertNear(new Vector2(2, 1), interp_2d.GetValue());
		Assert.True(interp_2d.Interpolate(1));
		AssertNear(new Vector2(4, 2), interp_2d.GetValue());
	}

	[Fact]
	public void NoTimeSnapsToTarget()
	{
		SmoothInterpolator1D interp = new SmoothInterpolator1D();
		// A zero duration puts the value on the target right after Setup, before any Interpolate
		// call.
		interp.Setup(3, 7, 0);
		Assert.Equal(7, interp.GetValue());
	}

	/// <summary>
	/// Progress at a quarter of the way through: the values match linear 0.25, (1-cos(π/4))/2 ≈
	/// 0.1464, 3t²-2t³ = 0.15625, t² = 0.0625 and 1-(1-t)² = 0.4375.
	/// </summary>
	[Theory]
	[InlineData(INTERP.Linear, 0.25f)]
	[InlineData(INTERP.Cosine, 0.1464f)]
	[InlineData(INTERP.SmoothStep, 0.15625f)]
	[InlineData(INTERP.Acceleration, 0.0625f)]
	[InlineData(INTERP.Deceleration, 0.4375f)]
	public void EachCurveShapesProgress(INTERP curve, float progress)
	{
		SmoothInterpolator1D interp = new SmoothInterpolator1D();
		interp.Setup(0, 10, 1, curve);
		interp.Interpolate(0.25f);
		Assert.Equal(10 * progress, interp.GetValue(), 0.001f);

		SmoothInterpolator2D interp_2d = new SmoothInterpolator2D();
		interp_2d.Setup(new Vector2(0, 0), new Vector2(10, 20), 1, curve);
		interp_2d.Interpolate(0.25f);
		AssertNear(new Vector2(10 * progress, 20 * progress), interp_2d.GetValue());
	}

	[Fact]
	public void ResumesFromAMidValue()
	{
		SmoothInterpolator1D interp = new SmoothInterpolator1D();
		// The mid value 5 stands halfway through the 2 s tween from 0 to 10. Half a second more
		// reaches 75%, which is 7.5; in 2D, (2,0) goes on to (3,0).
		interp.Setup(0, 5, 10, 2);
		interp.Interpolate(0.5f);
		Assert.Equal(7.5f, interp.GetValue(), 0.001f);

		SmoothInterpolator2D interp_2d = new SmoothInterpolator2D();
		interp_2d.Setup(new Vector2(0, 0), new Vector2(2, 0), new Vector2(4, 0), 2);
		interp_2d.Interpolate(0.5f);
		AssertNear(new Vector2(3, 0), interp_2d.GetValue());
	}

	[Fact]
	public void RetargetingMidTweenHeadsForTheNewTarget()
	{
		SmoothInterpolator1D interp = new SmoothInterpolator1D();
		interp.Setup(0, 10, 1);
		interp.Interpolate(0.5f);
		// The result 15 equals progress 0.75 applied to a range of 0 to 20: the start and the
		// elapsed time are kept, and only the end changes.
		interp.Target = 20;
		interp.Interpolate(0.25f);
		Assert.Equal(15, interp.GetValue(), 0.001f);

		SmoothInterpolator2D interp_2d = new SmoothInterpolator2D();
		interp_2d.Setup(new Vector2(0, 0), new Vector2(10, 0), 1);
		interp_2d.Interpolate(0.5f);
		interp_2d.Target = new Vector2(20, 0);
		interp_2d.Interpolate(0.25f);
		AssertNear(new Vector2(15, 0), interp_2d.GetValue());
	}
}
