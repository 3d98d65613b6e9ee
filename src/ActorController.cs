/*
 * Drives one cast actor: it slides the actor onto its stage slot, then, while performing, sings at
 * a pitch averaged from its toggle buttons that are on and spawns note emotes. Other code changes
 * the state through SetState or Dismiss, and MoveToCastingStagePosition sets up the slide. Update
 * advances the one interpolator on every frame in every state. The voice object and the emote
 * countdown live on the ActorInfo component of the same object.
 */
using UnityEngine;

public class ActorController : MonoBehaviour {
	private ActorState state = ActorState.IDLE;
	
	 public tk2dUIToggleButton[] my_singing_buttons;

	/// <summary>
	/// Both the moving state and the performing state use this interpolator, so a slide that is
	/// still running keeps moving after performing starts.
	/// </summary>
	private SmoothInterpolator2D loc_interp = new SmoothInterpolator2D();
	/// <summary>
	/// Start captures the voice's own pitch, so toggle shifts multiply that value and do not build
	/// on each other from frame to frame.
	/// </summary>
	private float base_voice_pitch = 1.0f;
	private float time_between_emotes = 0.35f;
	
	
	public void MoveToCastingStagePosition(Transform stage_transform)
	{
		state = ActorState.MOVING_ONTO_STAGE;

		ActorInfo ai = gameObject.GetComponent<ActorInfo>();
		// Untrimmed bounds give the full sprite height; the target sits half that height above the
		// stage marker.
		Bounds b = ai.ActorSprite.GetUntrimmedBounds();
		Vector2 size = new Vector2(Mathf.Abs(b.size.x), Mathf.Abs(b.size.y));
		
		Vector2 target = new Vector2(stage_transform.position.x, stage_transform.position.y + size.y * 0.5f);
		// The actor starts 10 units to the left and slides in over one second, slowing down as it
		// arrives.
		Vector2 initial = target + new Vector2(-10.0f, 0.0f);
		
		loc_interp.Setup(initial, target, 1.0f, INTERP.Deceleration);
		// The position is placed now because Update writes a position only while Interpolate
		// returns false.
		transform.position = initial;
	}
	
	void Start () 
	{
		ActorInfo ai = gameObject.GetComponent<ActorInfo>();
		base_voice_pitch = ai.SingingVoice.GetComponent<AudioSource>().pitch;
	}		
	
	// Update is called once per frame
	void Update () 
	{
		// Interpolate returns true once the elapsed time reaches the total; from then on neither
		// state writes the position.
		bool result = loc_interp.Interpolate(Time.deltaTime);
		
		switch(state)
		{
		case ActorState.IDLE:
		{
			break;
		}
		case ActorState.MOVING_ONTO_STAGE:
		{
			if(!result)
			{
				Vector3 newPos = new Vector3( loc_interp.GetValue().x, loc_interp.GetValue().y, transform.position.z ) ;
				transform.position = newPos;	
			}
			break;
			
			//END OF STATE.MOVING_ONTO_STAGE
		}
		case ActorState.PERFORMING:
		{
			if(!result)
			{
				Vector3 newPos = new Vector3( loc_interp.GetValue().x, loc_interp.GetValue().y, transform.position.z ) ;
				transform.position = newPos;	
			}
			
			bool sing = false;
			
			//need to check for each toggle button
			float pitch_sum = 0.0f;
			int count = 0;
			foreach(tk2dUIToggleButton button in my_singing_buttons)
			{
				if(button.IsOn)
				{
					VoxPitchShiftData vd = button.gameObject.GetComponent<VoxPitchShiftData>();
					pitch_sum += vd.pitch_shift_value;
					count++;
					sing = true;
				}
			}
		
			// When no button is on, count is 0 and the float division gives NaN, but the value is
			// used only inside the sing branch. With shifts 1.0 and 1.5 on, the pitch is base
			// times 1.25.
			float new_pitch = pitch_sum / count;

			ActorInfo ai = gameObject.GetComponent<ActorInfo>();
			if(sing)
			{
				if(!ai.SingingVoice.activeSelf)
				{
					ai.SingingVoice.SetActive(true);
				}	

				ai.SingingVoice.GetComponent<AudioSource>().pitch = base_voice_pitch * new_pitch;
				UpdateEmote();
			}
			else
			{
				// With no button on, the voice object is switched off until a button is turned on
				// again.
				ai.SingingVoice.SetActive(false);
			}
		
			break;
			//END OF STATE.PERFORMING
		}
		
		case ActorState.FINISHED_PERFORMANCE:
		{
			break;
		}
		case ActorState.DISMISSED:
		{
			break;
		}
		}
	}
	
	/// <summary>
	/// Entering PERFORMING shows the singing toggles; FINISHED_PERFORMANCE or DISMISSED silences
	/// the voice and hides them; any other state only changes the field.
	/// </summary>
	public void SetState(ActorState new_state)
	{
		state = new_state;
		
		if(state == ActorState.PERFORMING)
		{
			foreach(tk2dUIToggleButton button in my_singing_buttons)
			{
				button.gameObject.SetActive(true);
			}
		}
		else if(state == ActorState.DISMISSED || state == ActorState.FINISHED_PERFORMANCE)
		{
			ActorInfo ai = gameObject.GetComponent<ActorInfo>();
			ai.SingingVoice.SetActive(false);

			foreach(tk2dUIToggleButton button in my_singing_buttons)
			{
				button.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The emote countdown is stored per actor and runs only on singing frames. Each time it drops
	/// below zero, 0.35 s is added to it, and a copy of the shared note template appears one unit
	/// above the actor with the sprite of a lit button picked at random. Adding the interval, not
	/// resetting to it, carries each frame's overshoot forward.
	/// </summary>
	private void UpdateEmote()
	{
		ActorInfo ai = gameObject.GetComponent<ActorInfo>();
		ai.EmoteTimer -= Time.deltaTime;
		if(ai.EmoteTimer < 0)
		{
			ai.EmoteTimer += time_between_emotes;
			GameObject note_button = GetRandomMusicNote();
			
			GameObject new_go = Instantiate(SpaceOperaManager.Singleton.MusicNoteEmoteTemplate) as GameObject;
			tk2dSprite sp = new_go.GetComponent<tk2dSprite>();
			sp.spriteId = note_button.GetComponentInChildren<tk2dSprite>().spriteId;
			
			new_go.transform.position = ai.transform.position + new Vector3(0.0f, 1.0f, 0.0f);
			new_go.SetActive(true);
		}
	}
	
	/// <summary>
	/// This is reached only through UpdateEmote on frames when a button is on, so the list is never
	/// empty here.
	/// </summary>
	private GameObject GetRandomMusicNote()
	{
		//build list
		System.Collections.Generic.List<tk2dUIToggleButton> on_toggles = new System.Collections.Generic.List<tk2dUIToggleButton>();
		foreach(tk2dUIToggleButton button in my_singing_buttons)
		{
			if(button.IsOn)
				on_toggles.Add(button);
		}
		
		//choose one at random
		int random_music_note_index = UnityEngine.Random.Range(0, on_toggles.Count);
		return on_toggles[random_music_note_index].gameObject;
	}

	public virtual void Dismiss()
	{
		SetState(ActorState.DISMISSED);
	}
	
}
