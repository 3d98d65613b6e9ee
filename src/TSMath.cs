/*
 * Provides shared float tolerances and static helpers for vector comparison, segment intersection,
 * angle conversion and frame-rate-scaled interpolation. Poly2D uses SMALL_FLOAT as its hit-test
 * tolerance and LineSegmentIntersect for edge crossings. Each helper takes radians or degrees as
 * its name says, and the degree helpers work in -180..180.
 */
using UnityEngine;

public static class TSMath {
	/// <summary>
	/// Frame time at 60 fps; the interpolation helpers scale alpha by how many such frames the real
	/// delta spans.
	/// </summary>
	private const float kSixtyFPSDelta = 1.0f / 60.0f;
	public const float SMALL_FLOAT = 0.0001f;
	public const float SMALL_FLOAT_SQ = SMALL_FLOAT * SMALL_FLOAT;
	
	#region vector math
	/// <summary>
	/// The vectors count as equal when each component differs by at most SMALL_FLOAT.
	/// </summary>
	public static bool IsEqual( Vector3 v1, Vector3 v2 )
	{
		if ( Mathf.Abs( v2.x - v1.x ) > SMALL_FLOAT )
			return false;
		if ( Mathf.Abs( v2.y - v1.y ) > SMALL_FLOAT )
			return false;
		if ( Mathf.Abs( v2.z - v1.z ) > SMALL_FLOAT )
			return false;
		return true;	
	}
	
	/// <summary>
	/// Quarter turns with y up: ROTATE_RIGHT maps (1,0) to (0,-1), and ROTATE_LEFT maps it to
	/// (0,1).
	/// </summary>
	public static Vector2 ROTATE_RIGHT( Vector2 v ) { return new Vector2( v.y, -v.x ); }
	public static Vector2 ROTATE_LEFT( Vector2 v ) { return new Vector2( -v.y, v.x ); }
	
	public static bool IsNearlyZero( Vector2 V )
	{
		if ( Mathf.Abs( V.x ) < SMALL_FLOAT && Mathf.Abs( V.y ) < SMALL_FLOAT )
			return true;
		return false;
	}
	public static bool IsNearlyZero( Vector3 V )
	{
		if ( Mathf.Abs( V.x ) < SMALL_FLOAT && Mathf.Abs( V.y ) < SMALL_FLOAT && Mathf.Abs( V.z ) < SMALL_FLOAT )
			return true;
		return false;
	}
	#endregion
	
	#region 2D static functions
	/// <summary>
	/// First rejects when the x or y ranges do not overlap. It then solves P1 + t(P2-P1) = P3 +
	/// u(P4-P3) with t = az/cz and u = bz/cz, and requires both to be in 0..1, so segments that
	/// only touch at an endpoint still count.
	/// </summary>
	public static bool LineSegmentIntersect( LineSegment L1, LineSegment L2, out Vector2 out_intersect_pt )
	{
		Vector2 P1 = L1.A;
		Vector2 P2 = L1.B;
		Vector2 P3 = L2.A;
		Vector2 P4 = L2.B;
		
		out_intersect_pt = Vector2.zero;
		float dx12 = P2.x - P1.x;
		float dx34 = P3.x - P4.x;

		float x_max_12;
		float x_min_12;
		if ( dx12 < 0 )
		{
			x_min_12 = P2.x;
			x_max_12 = P1.x;
		} else
		{
			x_max_12 = P2.x;
			x_min_12 = P1.x;
		}
		if ( dx34 > 0 )
		{
			if ( x_max_12 < P4.x || P3.x < x_min_12 )
				return false;
		} else if ( x_max_12 < P3.x || P4.x < x_min_12 )
			return false;
		
		float dy12 = P2.y - P1.y;
		float dy34 = P3.y - P4.y;
		float y_max_12;
		float y_min_12;
		if ( dy12 < 0 )
		{
			y_max_12 = P1.y;
			y_min_12 = P2.y;
		} else
		{
			y_max_12 = P2.y;
			y_min_12 = P1.y;
		}
		if ( dy34 > 0 )
		{
			if ( y_max_12 < P4.y || P3.y < y_min_12 )
				return false;
		} else if ( y_max_12 < P3.y || P4.y < y_min_12 )
			return false;
		
		float vz1 = P1.x - P3.x;
		float vz2 = P1.y - P3.y;
		float az = dy34 * vz1 - dx34 * vz2;
		float cz = dy12 * dx34 - dx12 * dy34;
		
		// These tests compare the numerators with cz instead of dividing. When cz is zero
		// (parallel segments), they pass only if az and bz are zero too, and the later cz check
		// then refuses the pair.
		if ( cz > 0 )
		{
			if ( az < 0 || az > cz )
				return false;
		} else if ( az > 0 || az < cz )
			return false;
		float bz = dx12 * vz2 - dy12 * vz1;
		if ( cz > 0 )
		{
			if ( bz < 0 || bz > cz )
				return false;
		} else if ( bz > 0 || bz < cz )
			return false;
		
		// cz shouldnt be zero
		if ( cz == 0 )
			return false;
		
		// For example, (0,0)-(2,2) against (0,2)-(2,0) gives az = -4 and cz = -8, so t = 0.5 and
		// the point is (1,1).
		float num = az * dx12;
		out_intersect_pt.x = P1.x + num / cz;
		num = az * dy12;
		out_intersect_pt.y = P1.y + num / cz;
		return true;
	}
	#endregion
	
	#region Math Functions
	/// <summary>
	/// Returns radians in -π..π, positive when B lies counterclockwise from A; vector lengths do
	/// not matter.
	/// </summary>
	public static float GetSignedAngleBetween( Vector2 A, Vector2 B ) {
		float cross = A.x * B.y - A.y * B.x;
		float dot = Vector2.Dot( A, B );
		return Mathf.Atan2 ( cross, dot );
	}
	public static float GetUnsignedAngleBetween ( Vector2 A, Vector2 B ) {
		// Acos expects unit vectors; the dot is clamped so rounding past -1..1 gives no NaN.
		return Mathf.Acos( Mathf.Clamp( Vector2.Dot (A, B), -1f, 1f ) );
	}
	public static float GetUnsignedAngleBetween ( Vector3 A, Vector3 B ) {
		return Mathf.Acos( Mathf.Clamp( Vector3.Dot (A, B), -1f, 1f ) );
	}
	/// <summary>
	/// Rotates counterclockwise for positive degrees with y up; for example, (1,0) rotated by 90
	/// gives about (0,1).
	/// </summary>
	public static Vector2 RotateVector( Vector2 vec_to_rotate, float angle_degrees ) {
		float angle_rad = Mathf.Deg2Rad * angle_degrees;
		float cos_theta = Mathf.Cos (angle_rad);
		float sin_theta = Mathf.Sin (angle_rad);
		
		return new Vector2(
				   cos_theta * vec_to_rotate.x - sin_theta * vec_to_rotate.y,
				   sin_theta * vec_to_rotate.x + cos_theta * vec_to_rotate.y );
	}
	/// <summary>
	/// Points opposite the usual unit vector: 0 radians gives (-1,0), and π/2 gives (0,-1).
	/// </summary>
	public static Vector2 RadiansToVector( float radians ) {
		return new Vector2( -Mathf.Cos ( radians ), -Mathf.Sin ( radians ) );
	}
	public static Vector2 DegreesToVector( float degrees ) {
		return RadiansToVector( degrees * Mathf.Deg2Rad );
	}
	/// <summary>
	/// Measured from Vector2.up, so (-1,0) gives π/2, which is a different zero direction from
	/// RadiansToVector's.
	/// </summary>
	public static float VectorToRadians( Vector2 V ) {
		return GetSignedAngleBetween( Vector2.up, V );
	}
	public static float VectorToDegrees( Vector2 V ) {
		return VectorToRadians( V ) * Mathf.Rad2Deg;
	}
	#endregion
	
	#region Interpolation
	/// <summary>
	/// For example, alpha 0.1 at 30 fps (delta 1/30) becomes 0.2, and the result is clamped to
	/// 0..1.
	/// </summary>
	public static float MakeFrameRateIndependent( float alpha ) { 
		return Mathf.Max( 0, Mathf.Min( 1, alpha * ( Time.deltaTime / kSixtyFPSDelta ) ) ); 
	}
	
	public static float DT_LERP( float current, float target, float alpha, float delta_time ) {
		float new_alpha = Mathf.Max( 0, Mathf.Min( 1, alpha * ( delta_time/ kSixtyFPSDelta ) ) );
		return Mathf.Lerp( current, target, new_alpha );
	}
	
	/// <summary>
	/// For example, 370 becomes 10 and -190 becomes 170, while 180 and -180 stay as they are.
	/// </summary>
	public static float DEGREE_NORMALIZE( float angle ) {
		while ( angle > 180 ) { angle -= 360; }
		while ( angle < -180 ) { angle += 360; }
		return angle;
	}
	
	/// <summary>
	/// When a and b are 180 or more apart, the lower one is raised by 360 so the lerp takes the
	/// short way. For example, a = 170 and b = -170 lerp from 170 toward 190, and 185 wraps back to
	/// -175. Results from the non-wrapping branch are not normalized.
	/// </summary>
	public static float DEGREE_LERP( float a, float b, float alpha, float delta_time ) {
		float diff = Mathf.Abs(a-b);
		if ( diff >= 180 ) {
			if ( a < b ) {
				a += 360;
				return DEGREE_NORMALIZE( DT_LERP( a, b, alpha, delta_time ) );
			} else {
				b += 360;
				return DEGREE_NORMALIZE( DT_LERP( a, b, alpha, delta_time ) );
			}
		}
		return DT_LERP( a, b, alpha, delta_time );	
	}
	
	// treat degrees as rotation vectors normalized to [-180, 180]
	public static float GET_DEGREE_DELTA ( float a, float b ) {
		// put inputs into the normalized range first
		a = DEGREE_NORMALIZE( a );
		b = DEGREE_NORMALIZE( b );
		
		// compute the delta, accounting for rotating through -180/180 degree mark
		float delta = Mathf.Abs(a-b);
		// For example, a = 170 and b = -170 give a raw gap of 340, which becomes 190 - 170 = 20.
		if ( delta >= 180 ) {
			// force a into the range [b,b+360]
			if ( a < b ) { a += 360; }
			else { b += 360; }
		}
		// delta is the rotation delta in the range [0, 180];
		delta = Mathf.Abs(a-b);
		return delta;
	}
#endregion
};
