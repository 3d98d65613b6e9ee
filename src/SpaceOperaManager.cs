/*
 * Runs a timed opera minigame. On Start it picks a random emperor name and title, puts random note
 * sprites on every candidate actor's singing buttons, and writes eight scenes of required notes.
 * StartOperaSequence sets the cast performing. From then on, Update moves to the next scene every
 * opera_scene_time seconds, shows the current and next required notes, and about once a second
 * compares the notes the cast has switched on with what the scene needs, moving CurrentCrowdScore.
 * After the eighth scene, FinishOpera stops the sequence, marks the cast finished and enables
 * ActivateOnOperaComplete. Other objects reach the instance through the static Singleton, which is
 * set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceOperaManager : MonoBehaviour
{
	public GameObject[] PossibleActors;
	public GameObject[] MusicNotes;
	public GameObject MusicNoteEmoteTemplate;
	public GameObject ActivateOnOperaComplete;
	
	public Gender EmperorGender = Gender.UNKNOWN;
	public string EmperorTitle = string.Empty;
	public string EmperorName = string.Empty;
	public string EmperorSurname = string.Empty;
	
	/// <summary>
	/// Filled by AddActorToCast; the start, finish and scoring steps all walk this array.
	/// </summary>
	public  GameObject[] ChosenActors = new GameObject[3];
	public GameObject[] StagePositions = new GameObject[3];
	
	/// <summary>
	/// Clamped to the range min_score..max_score after each score update.
	/// </summary>
	public int CurrentCrowdScore = 50;
	
	/// <summary>
	/// IsFullyCast checks only the first CastSize slots, so CastSize must not exceed ChosenActors'
	/// length of 3.
	/// </summary>
	public int CastSize = 3;
	
	/// <summary>
	/// Seconds between the note sprites that UpdateEmote spawns above an actor.
	/// </summary>
	float time_between_emotes = 0.35f;

	
	/// <summary>
	/// While true, StartOperaSequence skips the whole-cast reassignment and the notes picked at
	/// Start stay.
	/// </summary>
	public bool use_random_actor_notes = true;
	private int sheetmusic_num_scenes = 8;
	/// <summary>
	/// Note count per scene. This array's length and sheetmusic_scenecontent's must both equal
	/// sheetmusic_num_scenes, and any count above 3 fills only three slots.
	/// </summary>
	private int[] sheetmusic_notes_per_scene = new int[] {1, 1, 2, 1, 3, 2, 1, 3};
	/// <summary>
	/// Holds indices into MusicNotes for one scene, with -1 marking an unused slot.
	/// </summary>
	public struct SceneContent
	{
		public int note_A;
		public int note_B;
		public int note_C;
	}
	private SceneContent[] sheetmusic_scenecontent = new SceneContent[8];
	
	/// <summary>
	/// Three slots each for the current and next scene's required notes; unused slots are hidden.
	/// </summary>
	public GameObject[] SheetNotesCurrent;
	public GameObject[] SheetNotesNext;
	public int min_score;
	/// <summary>
	/// score_wrong_note_penalty is multiplied by the wrong-note count and added, so it lowers the
	/// score only when negative.
	/// </summary>
	public int score_partial_correct_bonus;
	public int score_wrong_note_penalty;
	
	public float opera_scene_time = 10.0f;
	private float opera_scene_timer;
	/// <summary>
	/// Stays at -1 until the opera runs, so the first UpdateOpera enters scene 0 at once.
	/// </summary>
	private int opera_scene_index = -1;
	private float update_score_frequency = 1.0f;
	/// <summary>
	/// Starts at one full interval, so the first score check comes about a second into the opera.
	/// </summary>
	private float update_score_timer = 1.0f;
	
	#region score constants
	public int max_score = 100;
	public int score_each_correct_bonus = 1;
	public int score_all_correct_bonus = 2;
	public int score_any_wrong_note_penalty = -1;
	public int score_multi_wrong_note_penalty = -2;
	#endregion
	
#region singleton
	private static SpaceOperaManager s_pSingleton = null;
	public static SpaceOperaManager Singleton
	{
		get
		{
			return s_pSingleton;
		}
	}
	/// <summary>
	/// The last instance to wake becomes Singleton, and Singleton is null before any Awake has run.
	/// </summary>
	void Awake()
	{
		s_pSingleton = this;	
	}
#endregion
	
	void Start () 
	{
		BuildRandomGame();
	}
	
	void BuildRandomGame()
	{
		SetRandomEmperorGender();
		SetRandomEmperorName();
		SetRandomEmperorSurname();
		SetRandomEmperorTitle();
		
		AssignMusicNotesToActors();
		
		GenerateSheetMusic();
	}
	
	void SetRandomEmperorGender()
	{
		// The integer Random.Range excludes its upper bound, so this gives only 0 or 1.
		int random = Random.Range(0,2);
		switch(random)
		{
		case 0:
			{
				EmperorGender = Gender.MALE;
				break;
			}
		case 1:
			{
				EmperorGender = Gender.FEMALE;
				break;
			}
		}
	}
	
	void SetRandomEmperorName()
	{
		string[] options = new string[] {"VYYL", "KLYZZYX", "BODRON", "PHYNXX", "ZAMMON", "UNNUNDA", "ZIN", "XARG"};
		int random = Random.Range(0,options.Length);
		EmperorName = options[random];
	}
	
	void SetRandomEmperorSurname()
	{
		string[] options = new string[] {"THE UNKIND", "THE MOST FOUL", "THE INSANE", "THE ABORTED", "GALAXY EATER", "THE SUBJUGATOR", "THE BLASTED", "THE CURSED"};
		int random = Random.Range(0,options.Length);
		EmperorSurname = options[random];
	}
	
	void SetRandomEmperorTitle()
	{
		string[] options = new string[] {"HIS HOLINESS", "HIS EMINENCE", "HIS GLORIOUSNESS", "HIS ROYAL UNHOLINESS", "GRAND EMPEROR", "LORD OF THE UNIVERSE", "BLESSED DICTATOR", "HIS MASTERFULNESS"};
		int random = Random.Range(0,options.Length);
		EmperorTitle = options[random];
	}
	
	/// <summary>
	/// Fills the first empty slot of three; once all three are taken, further actors are ignored.
	/// </summary>
	public void AddActorToCast(GameObject actor)
	{
		for(int i = 0; i < 3; ++i)
		{
			if(ChosenActors[i] == null) 
			{
				ChosenActors[i] = actor;
				return;
			}
		}
		return;
	}
	
	public Transform GetTransformForStagePosition(int index)
	{
		return StagePositions[index].transform;
	}
	
	public bool IsFullyCast()
	{
		for(int i = 0; i < CastSize; ++i)
		{
			if(ChosenActors[i] == null) 
				return false;
		}
		return true;
	}
	
	bool OperaActive = false;
	
	/// <summary>
	/// Scoring later reads every ChosenActors entry without a null check, so the cast must be
	/// complete before this is called.
	/// </summary>
	public void StartOperaSequence()
	{
		OperaActive = true;
		AssignMusicNotesToChosenActorsFAIRLY();
		//set Actors to Perform mode
		foreach(var actor in ChosenActors)
		{
			if(actor != null)
			{
				ActorController ac = actor.GetComponent<ActorController>();
				ac.SetState(ActorState.PERFORMING);
			}
		}
		
	}
	
	
	
	
	void Update () 
	{
		if(!OperaActive) return;
		
		UpdateOpera();
		
	}
	
	void UpdateEmote(ActorInfo actor)
	{
		// Adding the interval back, instead of resetting the timer, keeps the spawn rate steady
		// when a frame overshoots.
		actor.EmoteTimer -= Time.deltaTime;
		if(actor.EmoteTimer < 0)
		{
			actor.EmoteTimer += time_between_emotes;
			
			//create and launch a musical note
			GameObject RandomNote = GetRandomMusicNote();
			// The clone takes the sprite of a randomly picked note and appears one unit above the
			// actor.
			GameObject NewEmoteNote = Instantiate(MusicNoteEmoteTemplate) as GameObject;
			tk2dSprite newNoteSprite = NewEmoteNote.GetComponent<tk2dSprite>();
			newNoteSprite.spriteId = RandomNote.GetComponent<tk2dSprite>().spriteId;
			
			NewEmoteNote.transform.position = actor.gameObject.transform.position + new Vector3(0,1.0f,0);
			
			NewEmoteNote.SetActive(true);
		}
	}
	
	GameObject GetRandomMusicNote()
	{
		int random = Random.Range(0, MusicNotes.Length);
		return MusicNotes[random];
	}

	
	
	/// <summary>
	/// Each actor gets distinct notes across its own buttons, but different actors may share notes.
	/// MusicNotes must hold at least as many notes as an actor has buttons, or the retry loop never
	/// ends.
	/// </summary>
	void AssignMusicNotesToActors()
	{
		foreach(var possible_actor in PossibleActors)
		{
			List<int> used_indices = new List<int>();
			ActorController actor = possible_actor.GetComponent<ActorController>();
			//for each button, I need to assign a random note
			foreach(tk2dUIToggleButton my_button in actor.my_singing_buttons)
			{
				int range = MusicNotes.Length;
				int random = Random.Range(0,range);
				while(used_indices.Contains(random))
				{
					random = Random.Range(0,range);
				}
				used_indices.Add(random);
				
				GameObject note = MusicNotes[random];
				tk2dSprite note_spr = note.GetComponent<tk2dSprite>();
				
				// Every sprite under the button takes the note's sprite, inactive sprites
				// included.
				tk2dSprite[] sprites = my_button.gameObject.GetComponentsInChildren<tk2dSprite>(true);
				foreach(var spr in sprites)
				{
					spr.spriteId = note_spr.spriteId;
				}
			}
		}
	}
	
	/// <summary>
	/// used_indices is shared across the whole cast, so no two buttons in the cast get the same
	/// note. The cast's total button count must therefore not exceed MusicNotes.Length.
	/// </summary>
	void AssignMusicNotesToChosenActorsFAIRLY()
	{
		if(use_random_actor_notes) return;
		List<int> used_indices = new List<int>();
		foreach(var possible_actor in ChosenActors)
		{
			ActorController actor = possible_actor.GetComponent<ActorController>();
			//for each button, I need to assign a random note
			foreach(tk2dUIToggleButton my_button in actor.my_singing_buttons)
			{
				int range = MusicNotes.Length;
				int random = Random.Range(0,range);
				while(used_indices.Contains(random))
				{
					random = Random.Range(0,range);
				}
				used_indices.Add(random);
				
				GameObject note = MusicNotes[random];
				tk2dSprite note_spr = note.GetComponent<tk2dSprite>();
				
				tk2dSprite[] sprites = my_button.gameObject.GetComponentsInChildren<tk2dSprite>(true);
				foreach(var spr in sprites)
				{
					spr.spriteId = note_spr.spriteId;
				}
			}
		}
	}
	
	//now for the "game"
	void GenerateSheetMusic()
	{
		int total_music_notes = MusicNotes.Length;
		for(int i = 0; i < sheetmusic_num_scenes; ++i)
		{
			int random_notes = sheetmusic_notes_per_scene[i];
			// Slots past the scene's count hold -1. Notes within one scene are drawn
			// independently, so a three-note scene can require the same note twice.
			sheetmusic_scenecontent[i].note_A = random_notes>=1 ? 
					Random.Range(0,total_music_notes) : -1;
			sheetmusic_scenecontent[i].note_B = random_notes>=2 ? 
					Random.Range(0,total_music_notes) : -1;
			sheetmusic_scenecontent[i].note_C = random_notes>=3 ? 
					Random.Range(0,total_music_notes) : -1;
			
			print("  SCENE " + i + " :   "+ sheetmusic_scenecontent[i].note_A + "/" +
									   sheetmusic_scenecontent[i].note_B + "/" +
									   sheetmusic_scenecontent[i].note_C);
		}
	}
	
	void UpdateOpera()
	{
		//tell the game when to move into the next scene
		//at the end, count the score and show the results for however long
		opera_scene_timer -= Time.deltaTime;
		// The index test starts scene 0 on the first frame. Adding the scene time, instead of
		// setting it, carries any overshoot into the next scene.
		if(opera_scene_timer <= 0 || opera_scene_index < 0)
		{
			opera_scene_index++;
			opera_scene_timer += opera_scene_time;
			
			// After scene 7 the index reaches 8, and the opera ends before a score check could
			// read past the scene array.
			if(opera_scene_index >= sheetmusic_num_scenes)
			{
				FinishOpera();
				return;
			}
			else
			{
				UpdateSheetMusicForScene(opera_scene_index);
			}
		}
		
		////update the score constantly [use a timer]
		UpdateCrowdScore();
	}
	
	void UpdateSheetMusicForScene(int scene_index)
	{
		tk2dSprite req_A = GetSpriteForNoteByIndex(sheetmusic_scenecontent[scene_index].note_A);
		tk2dSprite req_B = GetSpriteForNoteByIndex(sheetmusic_scenecontent[scene_index].note_B);
		tk2dSprite req_C = GetSpriteForNoteByIndex(sheetmusic_scenecontent[scene_index].note_C);
		
		SetSheetNoteBySprite(SheetNotesCurrent[0], req_A);
		SetSheetNoteBySprite(SheetNotesCurrent[1], req_B);
		SetSheetNoteBySprite(SheetNotesCurrent[2], req_C);
		
		// The last scene has no successor, so its preview slots are hidden.
		if(scene_index+1 < sheetmusic_num_scenes)
		{
			tk2dSprite nr_A = GetSpriteForNoteByIndex(sheetmusic_scenecontent[scene_index+1].note_A);
			tk2dSprite nr_B = GetSpriteForNoteByIndex(sheetmusic_scenecontent[scene_index+1].note_B);
			tk2dSprite nr_C = GetSpriteForNoteByIndex(sheetmusic_scenecontent[scene_index+1].note_C);
			SetSheetNoteBySprite(SheetNotesNext[0], nr_A);
			SetSheetNoteBySprite(SheetNotesNext[1], nr_B);
			SetSheetNoteBySprite(SheetNotesNext[2], nr_C);
		}
		else
		{
			SetSheetNoteBySprite(SheetNotesNext[0], null);
			SetSheetNoteBySprite(SheetNotesNext[1], null);
			SetSheetNoteBySprite(SheetNotesNext[2], null);
		}
			
	}
	
	//if index is -1, then it's null
	tk2dSprite GetSpriteForNoteByIndex(int index)
	{
		// A -1 slot maps to null, which SetSheetNoteBySprite turns into a hidden slot.
		if(index < 0) return null;
		
		return MusicNotes[index].GetComponent<tk2dSprite>();
	}
	
	void SetSheetNoteBySprite(GameObject sheet_note_GO, tk2dSprite note_sprite)
	{
		if(note_sprite != null)
		{
			sheet_note_GO.SetActive(true);
			sheet_note_GO.GetComponent<tk2dSprite>().spriteId = note_sprite.spriteId;
		}
		else
		{
			sheet_note_GO.SetActive(false);		
		}
	}
	
	void FinishOpera()
	{
		//close opera and show the accuracy for a couple seconds
		OperaActive = false;
	
		foreach(var actor in ChosenActors)
		{
			if(actor != null)
			{
				ActorController ac = actor.GetComponent<ActorController>();
				ac.SetState(ActorState.FINISHED_PERFORMANCE);
			}
		}
			
		ActivateOnOperaComplete.SetActive(true);
	}
	
	void UpdateCrowdScore()
	{
		// Leftover time carries into the next interval, so checks stay about
		// update_score_frequency seconds apart.
		update_score_timer -= Time.deltaTime;
		if(update_score_timer > 0)
			return;
		
		update_score_timer += update_score_frequency;
		
		int crowd_score_delta = 0;
		
		//if everything is right, we get a huge bonus
		//if one is right... we get +1
		//if more than one is correct...?
		//if one is wrong... we decrease the score
		//if more than one is wrong... we decrease it further
		
		tk2dSprite req_A = GetSpriteForNoteByIndex(sheetmusic_scenecontent[opera_scene_index].note_A);
		tk2dSprite req_B = GetSpriteForNoteByIndex(sheetmusic_scenecontent[opera_scene_index].note_B);
		tk2dSprite req_C = GetSpriteForNoteByIndex(sheetmusic_scenecontent[opera_scene_index].note_C);
		
		List<tk2dSprite> enabled_sprites = new List<tk2dSprite>();
		foreach(var possible_actor in ChosenActors)
		{
			ActorController actor = possible_actor.GetComponent<ActorController>();
			foreach(tk2dUIToggleButton my_button in actor.my_singing_buttons)
			{
				// GetComponentInChildren returns the first active sprite on the button or below
				// it; a button counts as sung only when that sprite's object is named On.
				tk2dSprite on_spr = my_button.gameObject.GetComponentInChildren<tk2dSprite>();
				if(on_spr.name == "On")
				{
					enabled_sprites.Add(on_spr);
				}
			}
		}
		
		int num_sprites_correct = 0;
		int num_sprites_required = 0;
		int num_sprites_incorrect = 0;
		// A required note counts as correct if any sung sprite shares its sprite id, and otherwise
		// as one wrong. For example, if note_A and note_B are the same note, one sung button
		// satisfies both.
		CheckRequirements(req_A, enabled_sprites, ref num_sprites_required, ref num_sprites_correct, ref num_sprites_incorrect);
		CheckRequirements(req_B, enabled_sprites, ref num_sprites_required, ref num_sprites_correct, ref num_sprites_incorrect);
		CheckRequirements(req_C, enabled_sprites, ref num_sprites_required, ref num_sprites_correct, ref num_sprites_incorrect);
		
		//any non-correct enabled sprite contributes to "incorrect" total
		num_sprites_incorrect += CountWrongSprites(enabled_sprites, req_A, req_B, req_C);
		
		
		// Example with defaults: all 2 required notes sung and nothing extra gives 2 + 1*2 = +4;
		// one of two sung plus one wrong note gives 0 + 1 - 2 = -1, as the miss and the wrong note
		// count as two wrong.
		if(num_sprites_correct == num_sprites_required)
			crowd_score_delta += score_all_correct_bonus;
		else if(num_sprites_correct > 0)
			crowd_score_delta += score_partial_correct_bonus;
		
		crowd_score_delta += score_each_correct_bonus * num_sprites_correct;
		crowd_score_delta += score_wrong_note_penalty * num_sprites_incorrect;
		// Exactly one wrong note adds score_any_wrong_note_penalty, while two or more add
		// score_multi_wrong_note_penalty instead; both come on top of the per-note penalty.
		if(num_sprites_incorrect == 1)
			crowd_score_delta += score_any_wrong_note_penalty;
		if(num_sprites_incorrect > 1)
			crowd_score_delta += score_multi_wrong_note_penalty;
		
		CurrentCrowdScore += crowd_score_delta;
		// min_score is 0 unless it is set in the inspector.
		CurrentCrowdScore = Mathf.Clamp(CurrentCrowdScore, min_score, max_score);
	}
	
	void CheckRequirements(tk2dSprite req, List<tk2dSprite> enabled_sprites, 
					       ref int num_required,
						   ref int num_correct, 
						   ref int num_incorrect)
	{
		// A null requirement is an unused slot and adds to no count.
		if(req != null)
		{
			num_required++;
			bool found = false;
			foreach(var es in enabled_sprites)
			{
				 if(es.spriteId == req.spriteId)
				 {
				 	found = true;
					num_correct++;
					break;					
				 }
			}
			if(!found)
			{
				num_incorrect++;	
			}
		}
	}
	
	/// <summary>
	/// Counts sung sprites that match none of the required ids; a null requirement fails the Unity
	/// object test and so matches nothing.
	/// </summary>
	int CountWrongSprites(List<tk2dSprite> enabled_sprites, tk2dSprite reqA, tk2dSprite reqB, tk2dSprite reqC)
	{
		int num_wrong = 0;
		foreach(var spr in enabled_sprites)
		{
			if( (reqA && spr.spriteId == reqA.spriteId) )
			{
				continue;
			}
			else if( (reqB && spr.spriteId == reqB.spriteId) )
			{
				continue;
			}
			else if( (reqC && spr.spriteId == reqC.spriteId) )
			{
				continue;
			}
			else 
			{
				num_wrong++;
			}
		}	
		return num_wrong;
	}
	
	
	
	
	
}
