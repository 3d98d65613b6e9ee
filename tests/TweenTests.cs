/*
 * Runs the UI tween components and the sound fade on real frames through Wait, checking the values
 * halfway and at the end. Each object is configured while inactive and then activated. Some
 * objects come from the Scaler helper in ActivationTests, whose scale reaches 2 after half a
 * second.
 */
using UnityEngine;
using Xunit;

public class TweenTests : HostTest
{
	[Fact]
	public void TweensAndSoundFadeReachTheirTargets()
	{
		GameObject go = Inactive("Tweened");
		go.transform.localPosition = new Vector3(1, 1, 0);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		go.AddComponent<UIAlphaOverTime>().target_alpha = 0;
		go.AddComponent<UIRotateOverTime>().target_rotation = 90;
		go.AddComponent<UIScaleOverTime>().target_scale = 3;
		go.AddComponent<UITranslateOverTime>().target_offset = new Vector2(4, 0);
		AudioSource music = go.AddComponent<AudioSource>();
		go.AddComponent<FadeSoundOverTime>().interp_time = 0.5f;
		go.SetActive(true);
		UITranslateOverTime placed = Inactive("Placed").AddComponent<UITranslateOverTime>();
		placed.set_initial_location = true;
		placed.initial_location = new Vector2(0, 2);
		placed.target_offset = new Vector2(4, 0);
		placed.gameObject.SetActive(true);

		// At 0.25 s, halfway through 0.5 s: alpha 1→0 is at 0.5, rotation is at 45 of 90, scale
		// 1→3 is at 2, position (1,1)+(4,0) is at (3,1), and volume is at 0.5.
		Wait(0.25f);
		Assert.Equal(0.5f, sprite.color.a, 0.02f);
		Assert.Equal(45, go.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(2, go.transform.localScale.x, 0.02f);
		AssertNear(new Vector2(3, 1), go.transform.localPosition, 0.05f);
		Assert.Equal(0.5f, music.volume, 0.02f);
		// By 0.55 s every value sits exactly on its target. The placed object starts from its
		// initial location (0,2) and ends offset at (4,2).
		Wait(0.3f);
		Assert.Equal(0, sprite.color.a);
		Assert.Equal(90, go.transform.rotation.eulerAngles.z);
		Assert.Equal(3, go.transform.localScale.x);
		AssertNear(new Vector2(5, 1), go.transform.localPosition);
		AssertNear(new Vector2(4, 2), placed.transform.localPosition);
		Assert.Equal(0, music.volume);
	}

	[Fact]
	public void DelayHoldsTheTweenBackAndLoopRestartsIt()
	{
		UIScaleOverTime delayed = ActivationTests.Scaler("Delayed");
		delayed.delay_time = 0.5f;
		delayed.gameObject.SetActive(true);
		UIScaleOverTime looped = ActivationTests.Scaler("Looped");
		looped.loop_time = 1;
		looped.gameObject.SetActive(true);
		UIScaleOverTime waiting = ActivationTests.Scaler("Waiting");
		waiting.activation_condition = UIInterpolator.ActivationCondition.ON_DISMISSAL;
		waiting.loop_time = 1;
		waiting.gameObject.SetActive(true);
		// Delayed stays at scale 1 through its 0.5 s delay. At 0.75 s it is half grown, while
		// looped has reached 2.
		Wait(0.4f);
		Assert.Equal(1, delayed.transform.localScale.x);
		Wait(0.35f);
		Assert.Equal(1.5f, delayed.transform.localScale.x, 0.05f);
		Assert.Equal(2, looped.transform.localScale.x);
		// After its 1 s loop, looped is half grown again at 1.25 s. Waiting, set to start on
		// dismissal, never moves.
		Wait(0.5f);
		Assert.Equal(1.5f, looped.transform.localScale.x, 0.05f);
		Assert.Equal(1, waiting.transform.localScale.x);
	}

	[Fact]
	public void AtTargetTheTweenDestroysDisablesAndActivates()
	{
		GameObject next = Inactive("Next");
		UIScaleOverTime destroyed = ActivationTests.Scaler("Destroyed");
		destroyed.destroy_at_target = true;
		destroyed.disable_at_target = true;
		destroyed.activate_at_target = next;
		destroyed.gameObject.SetActive(true);
		UIScaleOverTime disabled = ActivationTests.Scaler("Disabled");
		disabled.disable_at_target = true;
		disabled.gameObject.SetActive(true);
		// The destroyed object's GameObject now tests false, and it has activated next. The other
		// object is only deactivated.
		Wait(0.6f);
		Assert.False(destroyed.gameObject);
		Assert.True(next.activeSelf);
		Assert.True(disabled.gameObject);
		Assert.False(disabled.gameObject.activeSelf);
	}
}
