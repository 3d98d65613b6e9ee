/*
 * xUnit tests of the activation and panel scripts, run frame by frame through Host. Each test
 * builds its objects, steps time, and checks active states, enabled flags, child counts or scales.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ActivationTests : HostTest
{
	[Fact]
	public void TimerActivatesEnablesAndSpawnsOnceAfterTheDelay()
	{
		GameObject target = Inactive("Target");
		AudioSource sound = new GameObject("Sound").AddComponent<AudioSource>();
		sound.enabled = false;
		ActivateOnTimer timer = new GameObject("Timer").AddComponent<ActivateOnTimer>();
		timer.time_before_activation = 1;
		timer.activate_game_object = target;
		timer.enable_component = sound;
		// The prefab is inactive, so the spawned copy counts only as a child of the timer.
		timer.prefab_to_spawn = Inactive("Prefab");

		// After 0.5 s of a 1 s delay, nothing has happened yet.
		Host.Step(0.5f);
		Assert.False(target.activeSelf);
		Assert.False(sound.enabled);
		Assert.Equal(0, timer.transform.childCount);
		for (int frame = 0; frame < 4; ++frame)
		{
			Host.Step(0.5f);
		}
		Assert.True(target.activeSelf);
		Assert.True(sound.enabled);
		// After 2.5 s in all, exactly one copy has been spawned, although the timer kept running
		// well past its delay.
		Assert.Equal(1, timer.transform.childCount);
	}

	[Fact]
	public void ClickTimerAndRandomChildSwitchTheirTargets()
	{
		GameObject target = Inactive("Target");
		ActivateOnClick click = new GameObject("Button").AddComponent<ActivateOnClick>();
		// With no target set, the click must do nothing and must not throw.
		click.TriggerActivateOnClick();
		click.to_activate = target;
		click.TriggerActivateOnClick();
		Assert.True(target.activeSelf);

		DeactivateOnTimer timer = new GameObject("Timer").AddComponent<DeactivateOnTimer>();
		timer.time_before_activation = 1;
		timer.deactivate_game_object = target;
		Wait(0.9f);
		Assert.True(target.activeSelf);
		// The target is still active at 0.9 s and inactive by 1.1 s, so it switches off between
		// those two times.
		Wait(0.2f);
		Assert.False(target.activeSelf);

		GameObject choices = Inactive("Choices");
		GameObject[] children = Enumerable.Range(0, 3).Select(i => Inactive("Choice " + i)).ToArray();
		foreach (GameObject child in children)
		{
			child.transform.parent = choices.transform;
		}
		choices.AddComponent<ActivateOneRandomChild>();
		// The children are parented and the script is added while everything is inactive;
		// switching the parent on is what starts it.
		choices.SetActive(true);
		Host.Step(1 / 60f);
		// After one frame, exactly one of the three choices is active.
		Assert.Single(children, child => child.activeSelf);
	}

	[Fact]
	public void ShownPanelActivatesSomeAndDismissesOthers()
	{
		GameObject other = Inactive("Other");
		GameObject actor = new GameObject("Actor");
		GameObject voice = new GameObject("Voice");
		voice.AddComponent<AudioSource>();
		// The voice is not a child of the actor, so dismissing the actor has to reach it through
		// ActorInfo.SingingVoice.
		actor.AddComponent<ActorInfo>().SingingVoice = voice;
		GameObject toggle = new GameObject("Toggle");
		toggle.transform.parent = actor.transform;
		actor.AddComponent<ActorController>().my_singing_buttons = new[] {toggle.AddComponent<tk2dUIToggleButton>()};
		UIScaleOverTime waiting = Scaler("Waiting");
		waiting.activation_condition = UIInterpolator.ActivationCondition.ON_DISMISSAL;
		waiting.gameObject.SetActive(true);
		UIScaleOverTime running = Scaler("Running");
		running.gameObject.SetActive(true);

		GameObject panel = Inactive("Panel");
		panel.AddComponent<UIActivateOthersWhenActive>().to_activate = new[] {other};
		panel.AddComponent<UIDismissOthersWhenActive>().to_dismiss = new[] {actor, waiting.gameObject, running.gameObject};
		Wait(0.25f);
		// A tween waiting for dismissal has not moved before the panel shows.
		Assert.Equal(1, waiting.transform.localScale.x);
		panel.SetActive(true);
		Wait(0.25f);
		Assert.True(other.activeSelf);
		Assert.False(voice.activeSelf);
		Assert.False(toggle.activeSelf);
		// After a quarter of the half-second tween, the scale is halfway from 1 to 2, within 0.02.
		Assert.Equal(1.5f, waiting.transform.localScale.x, 0.02f);
		Assert.Equal(1.5f, running.transform.localScale.x, 0.02f);
	}

	/// <summary>
	/// An inactive object with a tween from scale 1 to 2 over half a second, to be set and shown.
	/// </summary>
	public static UIScaleOverTime Scaler(string name)
	{
		// The target is set while the object is still inactive, before any of the tween's
		// life-cycle methods run.
		UIScaleOverTime scale = Inactive(name).AddComponent<UIScaleOverTime>();
		scale.target_scale = 2;
		return scale;
	}
}
