using UnityEngine;

/// <summary>
/// Base for timed UI tweens. Subclasses set up their interpolator in InitInterpolator and return
/// true from UpdateInterpolation when the target is reached.
/// </summary>
public abstract class UIInterpolator : MonoBehaviour
{
	public enum ActivationCondition
	{
		ON_ENABLED,
		ON_DISMISSAL,
	}
	
	public float delay_time = 0f;
	
	public INTERP interpolation_type;
	public float interpolation_time = 0.5f;
	
	public float loop_time = 0f;
	private float loop_timer = 0f;
	

	public bool destroy_at_target = false;
	public bool disable_at_target = false;
	public GameObject activate_at_target = null;

	private float delay_timer = 0f;
	
	protected tk2dBaseSprite[] sprites;
	protected tk2dTextMesh[] textMeshes;
	
	// set to true when integration complete
	protected bool bDone = false;
	
	public GameObject interp_object = null;
	
	protected bool bActive = false;
	
	public ActivationCondition activation_condition = ActivationCondition.ON_ENABLED;
	
	/// <summary>
	/// ON_DISMISSAL components stay idle after enabling until Dismiss is called.
	/// </summary>
	private void OnEnable()
	{
		if (activation_condition == ActivationCondition.ON_ENABLED)
		{
			InitInterpolator();
		}
		else
		{
			bActive = false;
			// the loop waits for Dismiss to start the tween
			loop_timer = float.PositiveInfinity;
		}
	}
	
	protected virtual void InitInterpolator()
	{
		if (interp_object == null)
		{
			interp_object = gameObject;
		}
		bActive = true;
		bDone = false;
		delay_timer = delay_time;

		sprites = interp_object.GetComponentsInChildren<tk2dBaseSprite>();
		textMeshes = interp_object.GetComponentsInChildren<tk2dTextMesh>();
		
		loop_timer = loop_time;
	}
	
	protected void PostEnabled()
	{
		// go ahead and initialize if we have no delay
		if (delay_time < TSMath.SMALL_FLOAT && bActive)
		{
            UpdateWithDeltaTime(0f);
		}
	}
	
	/// <summary>
	/// For ON_ENABLED components, Dismiss stops the tween wherever it is.
	/// </summary>
	public virtual void Dismiss()
	{
		if (activation_condition == ActivationCondition.ON_DISMISSAL)
		{
			InitInterpolator();
		}
		else
		{
			bActive = false;
		}
	}
	
	void Update()
	{
		UpdateWithDeltaTime(tk2dUITime.deltaTime);
	}
	
	private void UpdateWithDeltaTime(float DeltaTime)
	{
		// Once the tween has started, the loop countdown runs even while inactive or done. Each
		// expiry restarts the tween, resetting bDone and the delay.
		if (loop_time > 0f)
		{
			loop_timer -= DeltaTime;
			if (loop_timer <= 0f)
			{
				loop_timer += loop_time;
				InitInterpolator();
			}
		}

		// if not active, bail
		if (!bActive)
			return;
		
		// bail if done
		if (bDone)
			return;
		
		// are we delaying
		if (Delaying())
			return;
		
		// The base UpdateInterpolation always returns false, so it never finishes.
		bDone = UpdateInterpolation(DeltaTime);
		if (bDone)
		{
			// delete from scene
			if (destroy_at_target)
			{
				// Destroy takes precedence over disable. activate_at_target is still switched on
				// in either case.
				Destroy(gameObject);
			}
			else if (disable_at_target)
			{
				gameObject.SetActive(false);
			}
			
			if (activate_at_target)
			{
				activate_at_target.SetActive(true);
			}

			// all done!
			bActive = false;
		}
	}
	
	protected virtual bool UpdateInterpolation(float DeltaTime)
	{
		return false;
	}
	
	// return whether or not we are waiting for the delay to finish
	private bool Delaying()
	{
		// This counts down by tk2dUITime.deltaTime, not by the DeltaTime passed in.
		delay_timer -= tk2dUITime.deltaTime;
		if (delay_timer > 0.0f)
		{
			return true;
		}
		return false;
	}
}
