/*
 * Fades the AudioSource on the same object in a straight line from its starting volume to
 * target_volume over interp_time seconds, then holds it there.
 */
using UnityEngine;

public class FadeSoundOverTime : MonoBehaviour 
{
	public float interp_time = 10.0f;
	public float target_volume = 0.0f;
	
	AudioSource my_audio_source;
	
	SmoothInterpolator1D interp = new SmoothInterpolator1D();
	
	void Start()
	{
		my_audio_source = GetComponent<AudioSource>();
		interp.Setup(my_audio_source.volume, target_volume, interp_time);
	}
	
	void Update()
	{
		// When the fade is done, the interpolator keeps returning the target, so this write goes
		// on setting the same volume.
		interp.Interpolate(Time.deltaTime);
		my_audio_source.volume = interp.GetValue();
	}
}
