using UnityEngine;
using Xunit;

public class ActivationTests : HostTest
{
	[Fact]
	public void TimerActivatesEnablesAndSpawnsOnceAfterTheDelay()
	{
		GameObject target = new GameObject("Target");
		target.SetActive(false);
		AudioSource sound = new GameObject("Sound").AddComponent<AudioSource>();
		sound.enabled = false;
		GameObject prefab = new GameObject("Prefab");
		prefab.SetActive(false);
		ActivateOnTimer timer = new GameObject("Timer").AddComponent<ActivateOnTimer>();
		timer.time_before_activation = 1;
		timer.activate_game_object = target;
		timer.enable_component = sound;
		timer.prefab_to_spawn = prefab;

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
		Assert.Equal(1, timer.transform.childCount);
	}
}
