/*
 * Holds a 2D segment by its two endpoints and finds the point on the segment nearest a given
 * point.
 */
using UnityEngine;

// A line segment is defined by 2 points
public struct LineSegment {
	public Vector2 A;
	public Vector2 B;
	public LineSegment( Vector2 start, Vector2 end ) {
		A = start;
		B = end;
	}
	public LineSegment( float start_x, float start_y, float end_x, float end_y) {
		A = new Vector2(start_x,start_y);
		B = new Vector2(end_x, end_y); 
	}
	
	public Vector2 GetClosestPoint(Vector2 C)
	{
		Vector2 A_to_C = C - A;
		Vector2 A_to_B = B - A;
		float dot = Vector2.Dot( A_to_C, A_to_B );
		float len_sq = Vector2.Dot( A_to_B, A_to_B );
		// e is C's projection onto AB as a fraction of AB's length. For example, A=(0,0), B=(2,0)
		// and C=(3,1) give e = 6/4 = 1.5, which clamps to B.
		float e = dot / len_sq;
		
		if (e <= 0) {
			return A;
		}
		if(e >= 1) {
			return B;
		}
		return A + A_to_B * e;
	}
};
