/*
 * Fades the alpha of the inherited sprites and text meshes from initial_alpha to target_alpha,
 * using the base class's time and curve and keeping each color's RGB.
 */
using UnityEngine;

[AddComponentMenu("UI Scripts/Alpha Over Time")]
public class UIAlphaOverTime : UIInterpolator
{
	public float target_alpha;
	public float initial_alpha = 1.0f;
	private SmoothInterpolator1D alpha_interpolator = new SmoothInterpolator1D();
	
	protected override void InitInterpolator()
	{
		base.InitInterpolator();
		alpha_interpolator.Setup(initial_alpha, target_alpha, interpolation_time, interpolation_type, 0f);
		PostEnabled();
	}
	
	/// <summary>
	/// Applies the current alpha on every step, the finishing step included, and then reports
	/// whether the fade is done.
	/// </summary>
	protected override bool UpdateInterpolation(float DeltaTime)
	{
		bool done = alpha_interpolator.Interpolate(DeltaTime);
		
		foreach(var spr in sprites)
		{
			spr.color = new Color(spr.color.r,spr.color.g,spr.color.b, alpha_interpolator.GetValue());	
		}
		foreach(var tmesh in textMeshes)
		{
			tmesh.color = new Color(tmesh.color.r,tmesh.color.g,tmesh.color.b, alpha_interpolator.GetValue());			
			tmesh.Commit();
		}
		
		return done;
	}
}
