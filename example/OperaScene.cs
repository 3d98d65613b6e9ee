/*
 * Builds every object and component the opera minigame needs and wires the references between
 * them, then returns the handles that Program reads and drives. Adding a component to an object
 * that is active in the hierarchy runs its Awake and OnEnable right away. So each script's fields
 * are either set while its object is still inactive, or set before anything reads them. Start runs
 * later, in Host.Step, in creation order. A single list of live emotes is shared between this
 * class, the emote template and every copy made from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code the objects that the opera's scene would hold, with their public fields set as
/// the scene sets them. The manager is built first, so its Start runs first. Objects whose
/// OnEnable reads their fields are built inactive and switched on once set.
/// </summary>
public class OperaScene
{
	/// <summary>
	/// The fields below are handles that Program reads or drives; Build sets each one.
	/// </summary>
	public SpaceOperaManager manager;
	public ActorSelector selector;
	public GameObject casting_panel;
	public Emperor emperor;
	public tk2dTextMesh title_text;
	public tk2dTextMesh name_text;
	public tk2dTextMesh pronoun_text;
	public tk2dTextMesh score_text;
	/// <summary>
	/// Holds the same list object as EmoteTracker.alive on the template. Copying an object copies
	/// its public fields by reference, so every emote copy adds itself here. Program drops
	/// destroyed entries before counting them.
	/// </summary>
	public List<GameObject> emotes = new List<GameObject>();

	/// <summary>
	/// An actor's index in this array sets its sprite id (100 + index), its height and its voice
	/// pitch in MakeActor.
	/// </summary>
	static readonly string[] actor_names = new string[] {"GLORBA", "TENOR-9", "MADAME QUASAR", "OOZE", "BARITONUS"};
	/// <summary>
	/// Each name's index must match the sounds[0..6] assignments to the emperor's fields further
	/// down.
	/// </summary>
	static readonly string[] emperor_sounds = new string[] {"laugh A", "laugh B", "laugh C", "amused A", "amused B", "amused C", "dislike"};
	/// <summary>
	/// Index-matched to the three Threshes values given to ActivateOnScore below; each name becomes
	/// one child of the results panel.
	/// </summary>
	static readonly string[] verdicts = new string[] {"BOOED OFF THE STAGE", "POLITE APPLAUSE", "STANDING OVATION"};

	public static OperaScene Build()
	{
		OperaScene scene = new OperaScene();
		// Its Awake and OnEnable run inside AddComponent, before the fields below are set; those
		// fields are in place by the first Host.Step, where Start runs.
		scene.manager = Make("Opera", null, true).AddComponent<SpaceOperaManager>();
		SpaceOperaManager manager = scene.manager;
		manager.use_random_actor_notes = false;
		manager.min_score = 0;
		manager.score_partial_correct_bonus = 1;
		manager.score_wrong_note_penalty = -1;

		manager.MusicNotes = new GameObject[6];
		for (int i = 0; i < manager.MusicNotes.Length; ++i)
		{
			// Sprite ids run 1 to 6: note 0 gets id 1 and note 5 gets id 6.
			manager.MusicNotes[i] = AddSprite(Make("Note " + i, null, false), i + 1).gameObject;
		}

		manager.PossibleActors = new GameObject[actor_names.Length];
		for (int i = 0; i < actor_names.Length; ++i)
		{
			manager.PossibleActors[i] = MakeActor(actor_names[i], i);
		}

		// The template stays inactive. If it were active, EmoteTracker.Awake would run inside
		// AddComponent while alive is still null and throw; it would also count the template as an
		// emote.
		GameObject emote = Make("Music note emote", null, false);
		AddSprite(emote, 0);
		emote.AddComponent<EmoteTracker>().alive = scene.emotes;
		UITranslateOverTime float_up = emote.AddComponent<UITranslateOverTime>();
		float_up.target_offset = new Vector2(0, 2);
		float_up.interpolation_time = 1.0f;
		float_up.destroy_at_target = true;
		UIAlphaOverTime fade = emote.AddComponent<UIAlphaOverTime>();
		fade.target_alpha = 0;
		fade.interpolation_time = 1.0f;
		fade.destroy_at_target = true;
		manager.MusicNoteEmoteTemplate = emote;

		for (int i = 0; i < 3; ++i)
		{
			// Gives x = -4 + 4i: -4, 0 and 4 for i = 0, 1, 2, all at y = -2.
			manager.StagePositions[i] = Make("Stage position " + i, null, true);
			manager.StagePositions[i].transform.position = new Vector3(-4 + 4 * i, -2, 0);
		}
		manager.SheetNotesCurrent = new GameObject[3];
		manager.SheetNotesNext = new GameObject[3];
		for (int i = 0; i < 3; ++i)
		{
			// Sheet notes start hidden with sprite 0. Program prints a "-" for each note that is
			// still hidden.
			manager.SheetNotesCurrent[i] = AddSprite(Make("Sheet note " + i, null, false), 0).gameObject;
			manager.SheetNotesNext[i] = AddSprite(Make("Next sheet note " + i, null, false), 0).gameObject;
		}

		GameObject results = Make("Results panel", null, false);
		ActivateOnScore verdict = results.AddComponent<ActivateOnScore>();
		verdict.Threshes = new int[] {40, 70, 101};
		verdict.Activations = new GameObject[verdicts.Length];
		for (int i = 0; i < verdicts.Length; ++i)
		{
			// The verdicts are children of the results panel and start inactive; Program prints
			// the name of each one active once the panel is.
			verdict.Activations[i] = Make(verdicts[i], results.transform, false);
		}
		manager.ActivateOnOperaComplete = results;

		// The casting panel stays inactive until the SetActive call below. The selector's Awake
		// and OnEnable therefore see its sprite, name and target already set.
		scene.casting_panel = Make("Casting panel", null, false);
		GameObject opera_panel = Make("Opera panel", null, false);
		// Once the opera panel is switched on, it dismisses the casting panel. The dismissal
		// starts slide_away, which moves the panel 10 units down.
		opera_panel.AddComponent<UIDismissOthersWhenActive>().to_dismiss = new GameObject[] {scene.casting_panel};
		scene.selector = scene.casting_panel.AddComponent<ActorSelector>();
		// The children are created active, but they only wake when the panel is switched on,
		// because waking recurses into the children.
		scene.selector.on_stage_sprite = AddSprite(Make("Audition stage", scene.casting_panel.transform, true), 0);
		scene.selector.on_stage_name = Make("Audition name", scene.casting_panel.transform, true).AddComponent<tk2dTextMesh>();
		scene.selector.activate_when_cast_filled = opera_panel;
		UITranslateOverTime slide_away = scene.casting_panel.AddComponent<UITranslateOverTime>();
		slide_away.activation_condition = UIInterpolator.ActivationCondition.ON_DISMISSAL;
		slide_away.target_offset = new Vector2(0, -10);
		slide_away.disable_at_target = true;
		// From here on, Program treats an inactive casting panel as the end of casting.
		scene.casting_panel.SetActive(true);

		scene.emperor = Make("Emperor", null, true).AddComponent<Emperor>();
		AudioSource[] sounds = new AudioSource[emperor_sounds.Length];
		for (int i = 0; i < sounds.Length; ++i)
		{
			sounds[i] = Make(emperor_sounds[i], scene.emperor.transform, true).AddComponent<AudioSource>();
		}
		scene.emperor.sound_laugh_A = sounds[0];
		scene.emperor.sound_laugh_B = sounds[1];
		scene.emperor.sound_laugh_C = sounds[2];
		scene.emperor.sound_amused_A = sounds[3];
		scene.emperor.sound_amused_B = sounds[4];
		scene.emperor.sound_amused_C = sounds[5];
		scene.emperor.sound_dislike = sounds[6];

		// Each text is set before its scripts are added, so their Awake and OnEnable see it.
		scene.title_text = MakeText("Title", string.Empty);
		scene.title_text.gameObject.AddComponent<SetHonoraryTitleName>();
		scene.title_text.gameObject.AddComponent<GenderNeutrality>();
		scene.name_text = MakeText("Name", string.Empty);
		scene.name_text.gameObject.AddComponent<SetEmperorName>();
		scene.pronoun_text = MakeText("Pronouns", "Sing for his glory, please him, or feed his pets!");
		scene.pronoun_text.gameObject.AddComponent<GenderNeutrality>();
		scene.score_text = MakeText("Score", string.Empty);
		scene.score_text.gameObject.AddComponent<SetTextByCrowdScore>();
		return scene;
	}

	/// <summary>
	/// An inactive actor waiting to audition, with its voice and two hidden singing toggles.
	/// </summary>
	static GameObject MakeActor(string actor_name, int index)
	{
		// Actors start inactive and their voices are separate root objects, so neither wakes until
		// something activates it.
		GameObject actor = Make(actor_name, null, false);
		ActorInfo info = actor.AddComponent<ActorInfo>();
		info.ActorName = actor_name;
		info.ActorSprite = AddSprite(actor, 100 + index);
		// Height grows by 0.25 per index: index 0 is 1.5 and index 4 (BARITONUS) is 2.5.
		info.ActorSprite.scale = new Vector3(1, 1.5f + 0.25f * index, 1);
		info.SingingVoice = Make("Voice of " + actor_name, null, false);
		// Pitch grows by 0.1 per index: GLORBA sings at 0.8 and BARITONUS at 1.2.
		info.SingingVoice.AddComponent<AudioSource>().pitch = 0.8f + 0.1f * index;

		ActorController controller = actor.AddComponent<ActorController>();
		controller.my_singing_buttons = new tk2dUIToggleButton[2];
		for (int i = 0; i < 2; ++i)
		{
			GameObject toggle = Make("Singing toggle " + i, actor.transform, false);
			toggle.transform.localPosition = new Vector3(-0.5f + i, -1, 0);
			// Toggle 0 sits at x -0.5 with pitch shift 0.75; toggle 1 sits at x 0.5 with pitch
			// shift 1.25.
			toggle.AddComponent<VoxPitchShiftData>().pitch_shift_value = 0.75f + 0.5f * i;
			AddSprite(Make("On", toggle.transform, false), 0);
			// "Off" starts shown and "On" hidden, which matches IsOn's initial false.
			AddSprite(Make("Off", toggle.transform, true), 0);
			controller.my_singing_buttons[i] = toggle.AddComponent<tk2dUIToggleButton>();
		}
		return actor;
	}

	static GameObject Make(string name, Transform parent, bool active)
	{
		GameObject go = new GameObject(name);
		// The parent is set first. Setting a parent keeps the world position, so the new object
		// stays at the origin.
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static tk2dSprite AddSprite(GameObject go, int sprite_id)
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.spriteId = sprite_id;
		return sprite;
	}

	static tk2dTextMesh MakeText(string name, string text)
	{
		tk2dTextMesh mesh = Make(name, null, true).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}
}

/// <summary>
/// Put on the emote template by the example so that it can count the emotes alive: each copy adds
/// itself to the list it shares with the template.
/// </summary>
public class EmoteTracker : MonoBehaviour
{
	/// <summary>
	/// Each copy receives the template's list reference.
	/// </summary>
	public List<GameObject> alive;

	void Awake()
	{
		// Awake runs once per object, the first time it is active in the hierarchy, so each copy
		// is added at most once.
		alive.Add(gameObject);
	}
}
