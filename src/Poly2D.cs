/*
 * Keeps a polygon as an ordered vertex list, together with a bounding box and an area that is
 * computed only when read, and uses them for point and segment hit tests. AddVert grows the box
 * and marks the area stale, while Grow rewrites every vertex and rebuilds the box. Contains and
 * CollidesWith first reject by the box and then test each edge, wrapping from the last vertex back
 * to the first. The point tests assume a convex polygon, which IsConvex can check.
 */
using UnityEngine;
using System.Collections.Generic;

// Poly: A Generic Poly Class
// - Designed for a 2D poly where you has to do hit/test and work with it as simple 2D geometry
// - Only works with "planar" polys (2D)

[System.Serializable]
public class Poly2D
{
	private List<Vector2> m_Verts = null;
	/// <summary>
	/// Valid only while m_CachedAreaDirty is false; every vertex change sets that flag so Area
	/// recomputes.
	/// </summary>
	private float m_CachedArea;
	/// <summary>
	/// The constructor's min and max stand until the first AddVert replaces both with that vertex.
	/// </summary>
	private Vector2 m_Min;
	private Vector2 m_Max;
	private bool m_CachedAreaDirty;

	public Poly2D() { Init( Vector2.zero, Vector2.zero ); }
	public Poly2D( Vector2 min, Vector2 max ) { Init( min, max ); }
	/// <summary>
	/// Init still marks the area dirty, so the given area is replaced on the first Area read.
	/// </summary>
	public Poly2D( Vector2 min, Vector2 max, float cachedArea ) { Init(min, max, cachedArea); }
	
	////////////////////////////////////////////////////////////////
	// Public Methods

	public int NumVerts { get { return m_Verts.Count; } }
	public Poly2D Copy ()
	{
		Poly2D newPoly = new Poly2D();
		// A new list, so vertex edits on the copy do not reach this polygon.
		newPoly.m_Verts = new List<Vector2>( this.m_Verts );
		newPoly.m_Min = this.m_Min;
		newPoly.m_Max = this.m_Max;
		newPoly.m_CachedArea = this.m_CachedArea;
		newPoly.m_CachedAreaDirty = this.m_CachedAreaDirty;
		return newPoly;
	}
	
	/// <summary>
	/// Edits made through this list neither update the bounding box nor mark the area dirty;
	/// AddVert does both.
	/// </summary>
	public List<Vector2> Verts { get { return m_Verts; } }

	public float Area
	{
		get
		{
			if ( !m_CachedAreaDirty )
				return m_CachedArea;
			
			float area = 0f;
			// Fans triangles out from vertex 0 and sums their Heron areas, which is exact for
			// convex polygons. For example, the square (0,0),(0,1),(1,1),(1,0) splits into two
			// triangles of 0.5 each, for an area of 1.
			Vector2 p = m_Verts[0];
			for( int idx = 1; idx < NumVerts - 1; ++idx )
			{
				// vectors
				Vector2 q = m_Verts[idx];
				Vector2 r = m_Verts[idx+1];

				// side lengths
				float fSideLenA = (q - p).magnitude;
				float fSideLenB = (r - q).magnitude;	
				float fSideLenC = (p - r).magnitude;
				float s = ( fSideLenA + fSideLenB + fSideLenC ) / 2f;
				
				//calculate the area of the triangle via heron's area.
				float preRootArea = s * ( s - fSideLenA ) * ( s - fSideLenB ) * ( s - fSideLenC );
				// For flat triangles, rounding can push the product slightly below zero; the clamp
				// keeps Sqrt from returning NaN.
				float triArea = Mathf.Sqrt( Mathf.Max( preRootArea, 0f ) );
				
				area += triArea;
			}
			m_CachedAreaDirty = false;
			m_CachedArea = area;
			return m_CachedArea;
		}
	} 
	private void Init( Vector2 min, Vector2 max, float cachedArea = 0)
	{
		m_CachedAreaDirty = true;
		m_Min = min;
		m_Max = max;
		m_CachedArea = cachedArea;
		m_Verts = new List<Vector2>();
	}

	public void AddVert( Vector2 a )
	{
		m_Verts.Add( a );
		if ( m_Verts.Count == 1 )
		{
			m_Min = a;
			m_Max = a;
		}
		else
		{
			if ( a.x < m_Min.x )
				m_Min.x = a.x;
			if ( a.x > m_Max.x )
				m_Max.x = a.x;
			if ( a.y < m_Min.y )
				m_Min.y = a.y;
			if ( a.y > m_Max.y )
				m_Max.y = a.y;
		}
		m_CachedAreaDirty = true;
	}

	public bool Contains( Vector2 pt )
	{
		// test the bounding box
		if ( pt.x < m_Min.x || pt.x > m_Max.x ||
			 pt.y < m_Min.y || pt.y > m_Max.y )
			return false;

		int NumVerts = this.NumVerts;
		Vector2 normal;
		Vector2 diff;
		// The normal is each edge turned right, (dy, -dx), so a point more than SMALL_FLOAT to the
		// left of any edge is outside. Inside points pass only when the vertices run clockwise
		// with y up. For example, the square above keeps (0.5,0.5): on edge (0,0)-(0,1) the dot
		// product is 0.5.
		for ( int v = 0; v < NumVerts; ++v )
		{
			normal.x = m_Verts[(v + 1) % NumVerts].y - m_Verts[ v ].y;
			normal.y = m_Verts[ v ].x - m_Verts[(v + 1) % NumVerts].x;
			diff.x = pt.x - m_Verts[ v ].x;
			diff.y = pt.y - m_Verts[ v ].y;
			float dot = Vector2.Dot( diff, normal );
			if ( dot < -TSMath.SMALL_FLOAT ) // small error to accomodate float errors
				return false;
		}
		return true;
	}
	/// <summary>
	/// Checks only that every vertex of test_poly lies inside, which is enough when this polygon is
	/// convex.
	/// </summary>
	public bool Contains( Poly2D test_poly )
	{
		int NumVerts = test_poly.NumVerts;
		for ( int v = 0; v < NumVerts; ++v )
		{
			if ( !Contains( test_poly.Verts[ v ] ) )
				return false;
		}
		return true;
	}
	public Vector2 GetCenter()
	{
		Vector2 center = Vector2.zero;
		int NumVerts = this.NumVerts;
		for ( int v = 0; v < NumVerts; ++v )
		{
			center += m_Verts[ v ];
		}
		// The centre is the plain average of the vertices; with no vertices this is 0/0, which
		// gives NaN components.
		center /= NumVerts;
		return center;
	}
	public void Grow( float size )
	{
		// Each vertex moves size units away from the vertex average, and a negative size pulls it
		// inward. For example, Grow(1) on the unit square moves (0,0) to about (-0.707,-0.707).
		// The box is rebuilt from infinities as the vertices move.
		Vector2 center = GetCenter();
		m_Min = new Vector2( float.PositiveInfinity, float.PositiveInfinity );
		m_Max = new Vector2( float.NegativeInfinity, float.NegativeInfinity );
		for ( int v = 0; v < NumVerts; ++v )
		{
			Vector2 p = m_Verts[ v ];
			Vector2 expandDir = p - center;
			expandDir.Normalize();
			expandDir *= size;
			p += expandDir;
			
			if ( p.x < m_Min.x )
				m_Min.x = p.x;
			if ( p.x > m_Max.x )
				m_Max.x = p.x;
			if ( p.y < m_Min.y )
				m_Min.y = p.y;
			if ( p.y > m_Max.y )
				m_Max.y = p.y;
			
			m_Verts[ v ] = p;
		}
		m_CachedAreaDirty = true;
	}
	
	public void GetBBox( out Vector2 min, out Vector2 max )
	{
		min = m_Min;
		max = m_Max;
	}

	// Generally speaking we don't care if it's convex or not, but it needs to be if we're doing hit testing
	public bool IsConvex()
	{
		int i,j,k;
		int flag = 0;
		double z;
		int NumVerts = m_Verts.Count;
		if ( NumVerts < 3 ) // LOL, not much of a poly now, is it?
			return false;
	
		// z is the cross product of edges i→j and j→k. Bit 1 marks a right turn and bit 2 a left
		// turn, and seeing both means the polygon is not convex. If every vertex is collinear,
		// flag stays 0 and the result is false.
		for( i = 0; i < NumVerts; i++ )
		{
			j = ( i + 1 ) % NumVerts;
			k = ( i + 2 ) % NumVerts;
			z = ( m_Verts[ j ].x - m_Verts[ i ].x ) * ( m_Verts[ k ].y - m_Verts[ j ].y );
			z -= ( m_Verts[ j ].y - m_Verts[ i ].y ) * ( m_Verts[ k ].x - m_Verts[ j ].x );
			if( z < 0 )
				flag |= 1;
			else if( z > 0 )
				flag |= 2;
			if( flag == 3 )
				return false;
		}
		if( flag != 0 )
			return true;
		else
			return false;
	}

	public bool CollidesWith( LineSegment test_line, out Vector2 hit_loc ) {
		hit_loc = Vector2.zero;
		// Rejects only when both endpoints lie past the same side of the box; on any miss, hit_loc
		// stays zero.
		if ( ( ( test_line.A.x < m_Min.x && test_line.B.x < m_Min.x ) ||
			   ( test_line.A.x > m_Max.x && test_line.B.x > m_Max.x ) ||
			   ( test_line.A.y < m_Min.y && test_line.B.y < m_Min.y ) ||
			   ( test_line.A.y > m_Max.y && test_line.B.y > m_Max.y ) ) )
		{
			return false;
		}
		
		bool hit = false;
		int NumVerts = this.NumVerts;
		float dist_sq = TSMath.SMALL_FLOAT;
		// Keeps the edge crossing nearest test_line.A by squared distance, so hit_loc is the first
		// crossing met going from A toward B.
		for ( int v = 0; v < NumVerts; ++v )
		{
			Vector2 start = m_Verts[ v ];
			Vector2 end = m_Verts[ (v+1) % NumVerts ];
			LineSegment line = new LineSegment( start, end );
			Vector2 point_of_intersect = Vector2.zero;
			if ( TSMath.LineSegmentIntersect( test_line, line, out point_of_intersect ) )
			{
				float distBetween = (test_line.A - point_of_intersect).SqrMagnitude();
				if ( !hit )
				{
					hit = true;
					dist_sq = distBetween;
					hit_loc = point_of_intersect;
				} else if ( distBetween < dist_sq ) {
					dist_sq = distBetween;
					hit_loc = point_of_intersect;
				}
			}
		}
		return hit;
	}
};
