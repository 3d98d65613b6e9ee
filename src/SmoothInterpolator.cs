/*
 * Eases a float or a Vector2 from an initial value to a target over a set time along the curve
 * INTERP chooses. Callers run Setup, then call Interpolate with each frame's delta and read
 * GetValue. Once the time reaches the total, the value snaps to the target and Interpolate returns
 * true. The second Setup overload resumes from a known current value by working out the elapsed
 * time from how far along that value is.
 */
using UnityEngine;

public enum INTERP {Linear, Cosine, SmoothStep, Acceleration, Deceleration};


public class SmoothInterpolator1D
{		
	public SmoothInterpolator1D()
	{
						
	}

	/// <summary>
	/// Calling Interpolate(0) makes GetValue valid at once: it returns initial when current_time is
	/// 0, and returns the target straight away when interp_time is 0, since 0 &gt;= 0.
	/// </summary>
	public void Setup(float initial, float target, float interp_time, INTERP itype = INTERP.Linear, float current_time = 0.0f) 
	{			
		m_Type = itype;
		m_InitialValue = initial;
		m_TargetValue = target;
		m_TotalTime = interp_time;
		m_CurrentTime = current_time;
		
		Interpolate(0.0f);
	}
	
	/// <summary>
	/// The time comes from the value's fraction in a straight line, whatever the curve; with
	/// initial 0, target 10, current 5 and total 2, the time is 1. Initial and target must differ,
	/// since their difference is the divisor. This overload does not call Interpolate, so GetValue
	/// returns current until the next call.
	/// </summary>
	public void Setup(float initial, float current, float target, float total_interp_time, INTERP itype = INTERP.Linear) 
	{			
		m_Type = itype;
		m_InitialValue = initial;
		m_TargetValue = target;
		m_TotalTime = total_interp_time;
		m_CurrentValue = current;
		
		float curr_fraction = ((m_CurrentValue - m_InitialValue)/(m_TargetValue - m_InitialValue));
		
		m_CurrentTime = curr_fraction * m_TotalTime;
	}
	
	/// <summary>
	/// A new target keeps the elapsed time and the initial value, so the next Interpolate jumps to
	/// the matching point on the new path.
	/// </summary>
	public float Target
	{
		get { return m_TargetValue; }
		set 
		{ 
			m_TargetValue = value; 
		}
	}

	/// <summary>
	/// Elapsed time is clamped to the total. Below it, the fraction x = time / total is reshaped by
	/// the curve and applied to the distance from initial.
	/// </summary>
	public bool Interpolate(float DeltaTime)
	{			
		// Increment timer
		m_CurrentTime += DeltaTime;
		if ( m_CurrentTime >= m_TotalTime )
		{
			// Snap to target			
			m_CurrentTime = m_TotalTime;
			m_CurrentValue = m_TargetValue;			
			return true; // No more interpolo
		}

		const float pi = Mathf.PI;
		float distance = m_TargetValue - m_InitialValue;
		/////
		//figure out where we are on a 0->1 scale
		float x = m_CurrentTime / m_TotalTime;
		
		//linear needs no changes! hooray!
		switch(m_Type)
		{
		case INTERP.Linear:					
			break;
		case INTERP.Cosine:			
			// At x = 0.25, Cosine gives about 0.146, SmoothStep 0.15625, Acceleration 0.0625 and
			// Deceleration 0.4375, while Linear stays 0.25.
			x = -Mathf.Cos(pi * x) * 0.5f + 0.5f;	
			m_CurrentValue = m_InitialValue + distance * x;
			break;
		case INTERP.SmoothStep:			
			x = x*x*(3.0f-2.0f*x);
			break;
		case INTERP.Acceleration:
			x = x*x;
			break;
		case INTERP.Deceleration:	
			x = 1.0f-(1.0f-x)*(1.0f-x);						
			break;
		default:
			break;
		}
		
		m_CurrentValue = m_InitialValue + distance * x;
		return (m_CurrentTime >= m_TotalTime);		
	}
	
	public bool IsAtTarget()
	{
		return (m_CurrentTime >= m_TotalTime);
	}
	
	public float GetValue()
	{
		return m_CurrentValue;
	}
	
	
	INTERP m_Type;	
	float m_InitialValue;
	float m_TargetValue;
	float m_CurrentValue;
	
	float m_TotalTime;
	float m_CurrentTime;
}

/// <summary>
/// The same scheme on Vector2. It caches the vector from initial to target, so Setup and the Target
/// setter both recompute that vector.
/// </summary>
public class SmoothInterpolator2D
{		
	public SmoothInterpolator2D()
	{		
	}

	public void Setup(Vector2 initial, Vector2 target, float interp_time, INTERP itype = INTERP.Linear, float current_time = 0.0f) 
	{			
		m_Type = itype;
		m_InitialValue = initial;
		m_TargetValue = target;
		m_TotalTime = interp_time;
		m_CurrentTime = current_time;
		m_Direction = m_TargetValue - m_InitialValue;
		
		Interpolate(0.0f);
	}
	
	/// <summary>
	/// The fraction is measured as distance from initial over the full distance, so a current point
	/// off the line still maps to a time; initial and target must differ.
	/// </summary>
	public void Setup(Vector2 initial, Vector2 current, Vector2 target, float total_interp_time, INTERP itype = INTERP.Linear) 
	{			
		m_Type = itype;		
		m_InitialValue = initial;
		m_TargetValue = target;
		m_TotalTime = total_interp_time;
		m_CurrentValue = current;
		m_Direction = m_TargetValue - m_InitialValue;
		
		float curr_dist = (m_CurrentValue - m_InitialValue).magnitude;
		float total_dist = m_Direction.magnitude;
		
		float curr_fraction = curr_dist/total_dist;
		
		m_CurrentTime = curr_fraction * m_TotalTime;
	}
	
	public Vector2 Target
	{
		get { return m_TargetValue; }
		set 
		{ 
			m_TargetValue = value; 
			// Interpolate uses this cached vector, so it must follow every change of target.
			m_Direction = m_TargetValue - m_InitialValue;
		}
	}

	public bool Interpolate(float DeltaTime)
	{			
		// Increment timer
		m_CurrentTime += DeltaTime;
		if ( m_CurrentTime >= m_TotalTime )
		{
			// Snap to target			
			m_CurrentTime = m_TotalTime;
			m_CurrentValue = m_TargetValue;			
			return true; // No more interpolo
		}

		const float pi = Mathf.PI;				
		/////
		//figure out where we are on a 0->1 scale
		float x = m_CurrentTime / m_TotalTime;
		
		//linear needs no changes! hooray!
		switch(m_Type)
		{
		case INTERP.Linear:					
			break;
		case INTERP.Cosine:			
			x = -Mathf.Cos(pi * x) * 0.5f + 0.5f;	
			m_CurrentValue = m_InitialValue + m_Direction * x;
			break;
		case INTERP.SmoothStep:			
			x = x*x*(3.0f-2.0f*x);
			break;
		case INTERP.Acceleration:
			x = x*x;
			break;
		case INTERP.Deceleration:	
			x = 1.0f-(1.0f-x)*(1.0f-x);						
			break;
		default:
			break;
		}
		
		m_CurrentValue = m_InitialValue + m_Direction * x;
		return (m_CurrentTime >= m_TotalTime);		
	}
	
	public bool IsAtTarget()
	{
		return (m_CurrentTime >= m_TotalTime);
	}
	
	public Vector2 GetValue()
	{
		return m_CurrentValue;
	}
	
	
	INTERP m_Type;	
	Vector2 m_InitialValue;
	Vector2 m_TargetValue;
	Vector2 m_CurrentValue;
	
	float m_TotalTime;
	float m_CurrentTime;
	
	/// <summary>
	/// Set by both Setup overloads and the Target setter.
	/// </summary>
	Vector2 m_Direction;
}
