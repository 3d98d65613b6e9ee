using UnityEngine;

public class PlayerController : MonoBehaviour 
{
	//state
	private Vector3 move_input_direction = Vector3.zero;
	
	void Start () 
	{
		RaycastHit hit;
		Vector3 global_forward = new Vector3(0.0f, 0.0f, 1.0f);
		// Snaps the player onto whatever lies ahead on +Z; if nothing is hit, it stays where it is.
		if (!Physics.Raycast(transform.position, global_forward * 1000, out hit))
			return;
		
		// Offsets by the sphere radius along the surface normal so the sphere rests on the
		// surface, not inside it.
		Vector3 normal_with_length = hit.normal * GetRadius();
		transform.position = hit.point + normal_with_length;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateInput();
		ApplyMove();
	}
	
	float GetRadius()
	{
		SphereCollider sc =  GetComponentInChildren<SphereCollider>();
		return sc.radius;
	}
	

	//------------------------------------------------
	//here are the various update tasks
	void UpdateInput()
	{
		Vector2 raw_input = Vector2.zero;
		raw_input.x = Input.GetAxis("Horizontal");
		raw_input.y = Input.GetAxis("Vertical");
		// Normalized so diagonal input is not faster, but light stick input also becomes full
		// speed.
		raw_input.Normalize();
		move_input_direction = new Vector3(raw_input.x, raw_input.y, 0.0f);
	}
	
	void ApplyMove()
	{
		float walk_speed = 300.0f;
		// 300 units per second regardless of frame rate.
		Vector3 move = move_input_direction * walk_speed * Time.deltaTime;
		transform.position += move;
	}
}
