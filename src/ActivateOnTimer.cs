/*
 * Adds each frame's time and, once the total passes the delay, turns on an object, enables a
 * behaviour and spawns a prefab, each only if assigned.
 */
using UnityEngine;

/// <summary>
/// Calls Activate once the delay has passed, then disables itself.
/// </summary>
public class ActivateOnTimer : MonoBehaviour 
{

	public float time_before_activation = 0.0f;
	private float _timer = 0.0f;
	
	public GameObject activate_game_object;
	public Object enable_component;
	private Behaviour enable_behaviour;

	public GameObject prefab_to_spawn;

	void Start()
	{
		if(enable_component != null)
		{
			// Any asset can be assigned to enable_component, but only a Behaviour survives this
			// cast; anything else leaves enable_behaviour null, and Activate skips it.
			enable_behaviour = enable_component as Behaviour;
		}
	}

	void Update () 
	{
		_timer += Time.deltaTime;
		// The comparison is strict, so a delay of 0 fires on the first frame whose deltaTime is
		// above zero.
		if(_timer > time_before_activation)
		{
			Activate();
			enabled = false;
		}
	}

	void Activate()
	{
		if(activate_game_object != null)
		{
			activate_game_object.SetActive(true);
		}

		if(enable_behaviour != null)
		{
			enable_behaviour.enabled = true;
		}

		if(prefab_to_spawn != null)
		{
			GameObject new_go = Instantiate(prefab_to_spawn) as GameObject;
			// The spawned copy becomes a child of this object.
			new_go.transform.parent = transform;
		}
	}
}
