/*
 * Checks PlayerController against sphere colliders placed ahead of or behind a player that has its
 * own 0.5-radius sphere. Both input axes start at zero, and the host is stepped 0.1 s at a time.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : HostTest
{
	static PlayerController Player(Vector3 position)
	{
		GameObject go = new GameObject("Player");
		go.transform.position = position;
		go.AddComponent<SphereCollider>().radius = 0.5f;
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		return go.AddComponent<PlayerController>();
	}

	[Fact]
	public void PlayerRestsOnTheSphereAheadAndWalks()
	{
		GameObject planet = new GameObject("Planet");
		planet.transform.position = new Vector3(0, 0, 10);
		planet.AddComponent<SphereCollider>().radius = 2;
		PlayerController player = Player(new Vector3(0, 0, 0));
		Host.Step(0.1f);
		// The planet's near surface is at z=8 (10 minus its radius 2), and the player's own radius
		// of 0.5 puts it at 7.5.
		Assert.Equal(7.5f, player.transform.position.z, 0.001f);
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", 1);
		Host.Step(0.1f);
		// Full input on both axes for 0.1 s gives about (21.213, 21.213), which is 30 units along
		// the diagonal, while z stays at 7.5.
		AssertNear(new Vector2(21.213f, 21.213f), player.transform.position);
		Assert.Equal(7.5f, player.transform.position.z, 0.001f);
	}

	[Fact]
	public void WithNothingAheadThePlayerStaysPut()
	{
		GameObject behind = new GameObject("Behind");
		behind.transform.position = new Vector3(5, 5, -10);
		behind.AddComponent<SphereCollider>().radius = 2;
		// The only sphere lies behind the player at z=-10, so after a step the player is still at
		// (5,5,0).
		PlayerController player = Player(new Vector3(5, 5, 0));
		Host.Step(0.1f);
		AssertNear(new Vector2(5, 5), player.transform.position);
		Assert.Equal(0, player.transform.position.z);
	}
}
