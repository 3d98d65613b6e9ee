/*
 * Scales an object uniformly, setting every localScale axis to one value eased from initial_scale
 * to target_scale.
 */
using UnityEngine;

[AddComponentMenu("UI Scripts/Scale Over Time")]

public class UIScaleOverTime : UIInterpolator
{
	public float initial_scale = 1f;
	public float target_scale = 1f;

	SmoothInterpolator1D scale_interpolator = new SmoothInterpolator1D();

	// initialize variables
	protected override void InitInterpolator()
	{
		base.InitInterpolator();

		// This is rebuilt on every start, including each loop restart, so repeats begin again from
		// initial_scale rather than from the current scale.
		scale_interpolator.Setup(initial_scale, target_scale, interpolation_time, interpolation_type, 0f);

		PostEnabled();
	}

	// returns true when work is done
	protected override bool UpdateInterpolation(float DeltaTime)
	{
		// update interpolators
		bool bOneDone = scale_interpolator.Interpolate(DeltaTime);

		// set values
		interp_object.transform.localScale = new Vector3(scale_interpolator.GetValue(), scale_interpolator.GetValue(), scale_interpolator.GetValue());

		return bOneDone;
	}
}
