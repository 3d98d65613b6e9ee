/*
 * Checks the 2D geometry helpers against hand-computed values: Poly2D polygons built by the
 * Polygon helper, LineSegment, and the static TSMath angle, rotation, lerp, wrapping and tolerance
 * functions. Each test builds its own shapes and compares results with a 0.001 tolerance, mostly
 * through AssertNear from HostTest. Only the frame-time test depends on shared state: it steps the
 * host clock before calling TSMath, so its expected values hold only for a 1/30 second frame.
 */
using UnityEngine;
using Xunit;

public class GeometryTests : HostTest
{
	// Contains expects clockwise winding.
	static Poly2D Polygon(params float[] coordinates)
	{
		Poly2D poly = new Poly2D();
		// Coordinates are read as x,y pairs in the order given, so (0, 0, 0, 2) yields the
		// vertices (0,0) and (0,2).
		for (int i = 0; i < coordinates.Length; i += 2)
		{
			poly.AddVert(new Vector2(coordinates[i], coordinates[i + 1]));
		}
		return poly;
	}

	[Fact]
	public void SquareHasAreaCentreBoundsAndHoldsItsInside()
	{
		// This square has side 2, which gives area 4, centre (1,1) and a bounding box from (0,0)
		// to (2,2).
		Poly2D square = Polygon(0, 0, 0, 2, 2, 2, 2, 0);
		Assert.Equal(4, square.Area, 0.001f);
		AssertNear(new Vector2(1, 1), square.GetCenter());
		Vector2 min, max;
		square.GetBBox(out min, out max);
		AssertNear(new Vector2(0, 0), min);
		AssertNear(new Vector2(2, 2), max);
		Assert.True(square.Contains(new Vector2(1, 1)));
		// A polygon counts as inside only when it lies within the square; this small triangle lies
		// wholly inside it.
		Assert.True(square.Contains(Polygon(0.5f, 0.5f, 0.5f, 1, 1, 1)));
		Assert.True(square.IsConvex());
	}

	[Fact]
	public void ContainsRejectsPointsOutsideTheBoxOrAnEdge()
	{
		// The triangle's slanted edge runs along x+y=2, and its bounding box spans (0,0) to (2,2).
		Poly2D triangle = Polygon(0, 0, 0, 2, 2, 0);
		Assert.True(triangle.Contains(new Vector2(0.5f, 0.5f)));
		// The point (3,1) falls outside the bounding box.
		Assert.False(triangle.Contains(new Vector2(3, 1)));
		// The point (1.5,1.5) is inside the box but beyond the slanted edge, since 1.5+1.5=3 is
		// more than 2.
		Assert.False(triangle.Contains(new Vector2(1.5f, 1.5f)));
		// One vertex, (1.5,1.5), lies outside, so the whole polygon is rejected.
		Assert.False(triangle.Contains(Polygon(0.5f, 0.5f, 1.5f, 1.5f, 0.5f, 0.2f)));
	}

	[Fact]
	public void GrowMovesVerticesOutAndRefreshesAreaAndBounds()
	{
		Poly2D square = Polygon(0, 0, 0, 2, 2, 2, 2, 0);
		Assert.Equal(4, square.Area, 0.001f);
		square.Grow(1);
		// The expected side assumes each corner moves 1 unit outward along its diagonal. The
		// half-diagonal grows from √2 to √2+1, so the side becomes (√2+1)·√2 = 2+√2 ≈ 3.414 and
		// the area ≈ 11.657.
		float side = 2 + Mathf.Sqrt(2);
		Assert.Equal(side * side, square.Area, 0.001f);
		Vector2 min, max;
		square.GetBBox(out min, out max);
		// The grown square stays centred on (1,1), so its box reaches side/2 ≈ 1.707 each way,
		// from about -0.707 to 2.707.
		AssertNear(new Vector2(1 - side / 2, 1 - side / 2), min);
		AssertNear(new Vector2(1 + side / 2, 1 + side / 2), max);
	}

	[Fact]
	public void CopyIsIndependent()
	{
		Poly2D square = Polygon(0, 0, 0, 2, 2, 2, 2, 0);
		Poly2D copy = square.Copy();
		// Adding a fifth vertex to the copy must leave the original's vertex count and area
		// unchanged.
		copy.AddVert(new Vector2(5, 5));
		Assert.Equal(4, square.NumVerts);
		Assert.Equal(5, copy.NumVerts);
		Assert.Equal(4, square.Area, 0.001f);
	}

	[Fact]
	public void ConvexNeedsTurnsAllOneWay()
	{
		// The vertex (1,1) dents the square inward, so the turn there goes the opposite way to the
		// other corners.
		Assert.False(Polygon(0, 0, 0, 2, 1, 1, 2, 2, 2, 0).IsConvex());
		// Three collinear points make no turn, and two points make no polygon, so neither counts
		// as convex.
		Assert.False(Polygon(0, 0, 1, 1, 2, 2).IsConvex());
		Assert.False(Polygon(0, 0, 1, 1).IsConvex());
	}

	[Fact]
	public void SegmentHitsTheEdgeNearestItsStart()
	{
		Poly2D square = Polygon(0, 0, 0, 2, 2, 2, 2, 0);
		Vector2 hit;
		// Crossing left to right along y=1, the segment meets the edge x=0 first; reversed, it
		// meets x=2 first.
		Assert.True(square.CollidesWith(new LineSegment(-1, 1, 3, 1), out hit));
		AssertNear(new Vector2(0, 1), hit);
		Assert.True(square.CollidesWith(new LineSegment(3, 1, -1, 1), out hit));
		AssertNear(new Vector2(2, 1), hit);
		Assert.False(square.CollidesWith(new LineSegment(-1, 5, 3, 5), out hit));
		// A segment lying wholly inside the square crosses no edge, so it does not count as a hit.
		Assert.False(square.CollidesWith(new LineSegment(0.5f, 1, 1.5f, 1), out hit));
	}

	[Fact]
	public void ClosestPointOnASegmentIsClampedToItsEnds()
	{
		LineSegment segment = new LineSegment(new Vector2(0, 0), new Vector2(2, 0));
		// The point (1,5) projects onto the segment at x=1. The points (-3,1) and (5,1) project
		// past the ends, so they clamp to (0,0) and (2,0).
		AssertNear(new Vector2(1, 0), segment.GetClosestPoint(new Vector2(1, 5)));
		AssertNear(new Vector2(0, 0), segment.GetClosestPoint(new Vector2(-3, 1)));
		AssertNear(new Vector2(2, 0), segment.GetClosestPoint(new Vector2(5, 1)));
	}

	[Fact]
	public void SegmentsIntersectOnlyWhereBothCross()
	{
		Vector2 point;
		// The two diagonals of the 2 by 2 square cross at (1,1).
		Assert.True(TSMath.LineSegmentIntersect(new LineSegment(0, 0, 2, 2), new LineSegment(0, 2, 2, 0), out point));
		AssertNear(new Vector2(1, 1), point);
		Assert.False(TSMath.LineSegmentIntersect(new LineSegment(0, 0, 2, 0), new LineSegment(0, 1, 2, 1), out point));
		// The first segment stops at (0.9,0.9), short of where the two lines cross at (1,1).
		Assert.False(TSMath.LineSegmentIntersect(new LineSegment(0, 0, 0.9f, 0.9f), new LineSegment(0, 2, 2, 0), out point));
		// These collinear segments overlap, yet they are reported as not intersecting.
		Assert.False(TSMath.LineSegmentIntersect(new LineSegment(0, 0, 2, 0), new LineSegment(1, 0, 3, 0), out point));
	}

	[Fact]
	public void AnglesRotationsAndConversions()
	{
		Vector2 right = new Vector2(1, 0);
		Vector2 up = new Vector2(0, 1);
		// Angles are in radians and count positive counter-clockwise, so turning from right to up
		// gives +π/2.
		Assert.Equal(Mathf.PI / 2, TSMath.GetSignedAngleBetween(right, up), 0.001f);
		Assert.Equal(-Mathf.PI / 2, TSMath.GetSignedAngleBetween(up, right), 0.001f);
		Assert.Equal(Mathf.PI / 2, TSMath.GetUnsignedAngleBetween(right, up), 0.001f);
		Assert.Equal(Mathf.PI / 2, TSMath.GetUnsignedAngleBetween(new Vector3(1, 0, 0), new Vector3(0, 0, 1)), 0.001f);
		// RotateVector takes degrees and turns counter-clockwise.
		AssertNear(up, TSMath.RotateVector(right, 90));
		// These conversions do not measure from +x: 0 radians gives (-1,0), 90 degrees gives
		// (0,-1), and (1,0) reads as -90 degrees.
		AssertNear(new Vector2(-1, 0), TSMath.RadiansToVector(0));
		AssertNear(new Vector2(0, -1), TSMath.DegreesToVector(90));
		Assert.Equal(-90, TSMath.VectorToDegrees(right), 0.001f);
		AssertNear(up, TSMath.ROTATE_LEFT(right));
		AssertNear(new Vector2(0, -1), TSMath.ROTATE_RIGHT(right));
	}

	[Fact]
	public void LerpsScaleWithFrameTime()
	{
		// With a 1/30 s frame, the factor doubles: 0.1 becomes 0.2 and 0.5 becomes 1.
		Host.Step(1 / 30f);
		Assert.Equal(0.2f, TSMath.MakeFrameRateIndependent(0.1f), 0.001f);
		Assert.Equal(1, TSMath.MakeFrameRateIndependent(0.5f), 0.001f);
		// DT_LERP from 0 to 10 with factor 0.1 over 1/30 s covers 0.2 of the gap, giving 2.
		Assert.Equal(2, TSMath.DT_LERP(0, 10, 0.1f, 1 / 30f), 0.001f);
	}

	[Fact]
	public void DegreesWrapTheShortWayRound()
	{
		// Whole turns are removed: 190-360 = -170, and -550+720 = 170.
		Assert.Equal(-170, TSMath.DEGREE_NORMALIZE(190), 0.001f);
		Assert.Equal(170, TSMath.DEGREE_NORMALIZE(-550), 0.001f);
		// At 1/60 s the factor is used as given. Half of 10→20 is 15. Between 170 and -170 the
		// lerp takes the 20-degree path through 180, so a quarter of that is 5 degrees, landing on
		// 175 or -175.
		Assert.Equal(15, TSMath.DEGREE_LERP(10, 20, 0.5f, 1 / 60f), 0.001f);
		Assert.Equal(175, TSMath.DEGREE_LERP(170, -170, 0.25f, 1 / 60f), 0.001f);
		Assert.Equal(-175, TSMath.DEGREE_LERP(-170, 170, 0.25f, 1 / 60f), 0.001f);
		// GET_DEGREE_DELTA is the positive short-way gap: 20 in either direction, and 0 for 370
		// against 10.
		Assert.Equal(20, TSMath.GET_DEGREE_DELTA(170, -170), 0.001f);
		Assert.Equal(20, TSMath.GET_DEGREE_DELTA(-170, 170), 0.001f);
		Assert.Equal(0, TSMath.GET_DEGREE_DELTA(370, 10), 0.001f);
	}

	[Fact]
	public void NearlyEqualAndNearlyZeroAllowASmallError()
	{
		// A difference of 0.00005 counts as equal or zero, but 0.001 does not. The same split
		// holds for Vector2 and Vector3.
		Assert.True(TSMath.IsEqual(new Vector3(1, 2, 3), new Vector3(1.00005f, 2, 3)));
		Assert.False(TSMath.IsEqual(new Vector3(1, 2, 3), new Vector3(1, 2, 3.001f)));
		Assert.True(TSMath.IsNearlyZero(new Vector2(0.00005f, 0)));
		Assert.False(TSMath.IsNearlyZero(new Vector2(0, 0.001f)));
		Assert.True(TSMath.IsNearlyZero(new Vector3(0, 0, 0.00005f)));
		Assert.False(TSMath.IsNearlyZero(new Vector3(0, 0, 0.001f)));
	}
}
