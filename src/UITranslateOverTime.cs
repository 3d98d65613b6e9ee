using UnityEngine;

[AddComponentMenu("UI Scripts/Translate Over Time")]
public class UITranslateOverTime : UIInterpolator
{
	public bool set_initial_location = false;
	public Vector2 initial_location = Vector2.zero;
	public bool save_initial_location = true;
	public Vector2 target_offset = Vector2.zero;

	SmoothInterpolator2D loc_interpolator = new SmoothInterpolator2D();

	// initialize variables
	protected override void InitInterpolator()
	{
		base.InitInterpolator();

		// By default the tween starts from the current local position.
		Vector2 start_loc = new Vector2(interp_object.transform.localPosition.x, interp_object.transform.localPosition.y);
		if (set_initial_location)
		{
			start_loc = initial_location;
		}
		
		loc_interpolator.Setup(start_loc, start_loc + target_offset, interpolation_time, interpolation_type, 0f);
		
		PostEnabled();
	}

	// returns true when work is done
	protected override bool UpdateInterpolation(float DeltaTime)
	{
		// Without a set start, on the first step record the current position as the fixed start.
		// Repeats then return there instead of drifting. For example, from (0,0) with offset (10,0),
		// each loop runs (0,0) to (10,0) rather than (10,0) to (20,0).
		if (save_initial_location && !set_initial_location)
		{
			initial_location = interp_object.transform.localPosition;
			loc_interpolator.Setup(initial_location, initial_location + target_offset, interpolation_time, interpolation_type, 0f);

			set_initial_location = true;
			save_initial_location = false;
		}
		
		// update interpolators
		bool bOneDone = loc_interpolator.Interpolate(DeltaTime);
		
		// set values
		interp_object.transform.localPosition = new Vector3(loc_interpolator.GetValue().x, loc_interpolator.GetValue().y, interp_object.transform.localPosition.z);
		
		return bOneDone;
	}
}
