/*
 * Spins an object about its z axis by easing a one-value interpolator from initial_rotation toward
 * target_rotation each update, while keeping the object's current x and y Euler angles.
 */
using UnityEngine;

[AddComponentMenu("UI Scripts/Rotate Over Time")]

public class UIRotateOverTime : UIInterpolator
{
	public float initial_rotation = 0f;
	public float target_rotation;
	
	SmoothInterpolator1D rot_interpolator = new SmoothInterpolator1D();
	
	// initialize variables
	protected override void InitInterpolator()
	{
		base.InitInterpolator();

		rot_interpolator.Setup(initial_rotation, target_rotation, interpolation_time, interpolation_type, 0f);

		// With no delay, this runs a zero-time step so the start angle is applied at once.
		PostEnabled();
	}

	// returns true when work is done
	protected override bool UpdateInterpolation(float DeltaTime)
	{
		// update interpolators
		bool bOneDone = rot_interpolator.Interpolate(DeltaTime);

		// set values
		Quaternion rot = Quaternion.Euler(
			interp_object.transform.rotation.eulerAngles.x,
			interp_object.transform.rotation.eulerAngles.y,
			rot_interpolator.GetValue()
			);
		interp_object.transform.rotation = rot;
		
		return bOneDone;
	}
}
