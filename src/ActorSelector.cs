/*
 * Runs actor casting. It browses the manager's actor list, shows the current choice's sprite and
 * name on the stage preview and plays its voice, and skips actors already cast. Casting sends the
 * chosen actor to the next stage slot. When the manager reports the cast full, it activates an
 * object and starts the opera sequence; otherwise it moves to the next free actor. num_cast picks
 * the stage slot.
 */
using UnityEngine;

public class ActorSelector : MonoBehaviour {
	private int num_actors = 0;
    private int num_cast = 0;
	/// <summary>
	/// This starts at 0, so the first SelectActor silences actor 0's voice before it switches.
	/// </summary>
	private int current_choice;

    public tk2dSprite on_stage_sprite;
    public tk2dTextMesh on_stage_name;
	
	public GameObject activate_when_cast_filled;
	void Start () {	
		num_actors = SpaceOperaManager.Singleton.PossibleActors.Length;

		int init_actor_selection = UnityEngine.Random.Range(0, num_actors);
		SelectActor(init_actor_selection);
	}
	
	public void SelectNextActor()
	{
		TrySelectActorAtIndexInDirection(current_choice + 1, 1);
	}
	
	public void SelectPrevActor()
	{
		TrySelectActorAtIndexInDirection(current_choice - 1, -1);
	}
	
	private void TrySelectActorAtIndexInDirection(int index, int direction)
	{
		// Adding num_actors before the modulo lets -1 wrap to the end; with 5 actors, index -1
		// becomes 4 and index 5 becomes 0.
		int wrapped_idx = (index + num_actors) % num_actors;
		GameObject candidate = SpaceOperaManager.Singleton.PossibleActors[wrapped_idx];
		ActorInfo candidate_info = candidate.GetComponent<ActorInfo>();
		
		if(candidate_info.ActorIsInCast)
		{
			// Actors already cast are stepped over in the same direction; the recursion passes the
			// unwrapped index.
			TrySelectActorAtIndexInDirection(index + direction, direction);
		}
		else
		{
			SelectActor(wrapped_idx);
		}
	}
	
	
	public void CastCurrentActor()
	{
		GameObject actor_go = SpaceOperaManager.Singleton.PossibleActors[current_choice];
		ActorInfo ai = actor_go.GetComponent<ActorInfo>();
		
		SpaceOperaManager.Singleton.AddActorToCast(actor_go);
		
		ai.ActorIsInCast = true;
		
		ActorController ac = actor_go.GetComponent<ActorController>();
		// num_cast is read before it is incremented, so the first actor cast takes slot 0.
		Transform transform_in_stage = SpaceOperaManager.Singleton.GetTransformForStagePosition(num_cast);
		ac.MoveToCastingStagePosition(transform_in_stage);
		
		// The actor is activated after its slide is set up, so it first appears at the left-hand
		// start point.
		actor_go.SetActive(true);
		
		num_cast++;
		
		if(SpaceOperaManager.Singleton.IsFullyCast())
		{
			activate_when_cast_filled.SetActive(true);	
			//start the sequence
			SpaceOperaManager.Singleton.StartOperaSequence();
		}
		else
		{
			// The actor just cast is now flagged, so the move skips it and lands on the next free
			// one.
			SelectNextActor();
		}
	}
	
	/// <summary>
	/// Silences the previous choice's voice so that only the displayed actor sings, then copies the
	/// new actor's sprite id, scale and name onto the stage preview.
	/// </summary>
	private void SelectActor(int index)
	{
		//disable the voice for the old selection
		GameObject old_game_actor = SpaceOperaManager.Singleton.PossibleActors[current_choice];
		ActorInfo old_ai = old_game_actor.GetComponent<ActorInfo>();
		old_ai.SingingVoice.SetActive(false);
		
		current_choice = index;
		
		GameObject game_actor = SpaceOperaManager.Singleton.PossibleActors[current_choice];
		ActorInfo ai = game_actor.GetComponent<ActorInfo>();
		
		this.on_stage_sprite.spriteId = ai.ActorSprite.spriteId;
        this.on_stage_sprite.scale = ai.ActorSprite.scale;
        this.on_stage_name.text = ai.ActorName;
		
		ai.SingingVoice.SetActive(true);
	}
	
	void Update () {
	}
}
