/*
 * Once the frame time added up passes the delay, turns the assigned object off. Unlike
 * ActivateOnTimer, it stays enabled and repeats this call on every later frame.
 */
using UnityEngine;

public class DeactivateOnTimer : MonoBehaviour 
{

	public float time_before_activation = 0.0f;
	private float _timer = 0.0f;
	
	public GameObject deactivate_game_object;

	void Start()
	{
	}

	void Update () 
	{
		_timer += Time.deltaTime;
		if(_timer > time_before_activation)
		{
			Activate();
		}
	}

	void Activate()
	{
		if(deactivate_game_object != null)
		{
			deactivate_game_object.SetActive(false);
		}
	}
}
