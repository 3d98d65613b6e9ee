/*
 * Plays the opera minigame in a scene built by OperaScene.Build, stepping the host in 1/60 s
 * frames. State is read from the manager, the selector and the objects on screen. Helpers find the
 * auditioning actor by matching the on-stage name text, gather the chosen actors' singing toggles,
 * read a toggle's note from a sprite id, and read a sheet row from its active note sprites.
 * StartOpera puts the opera between scorings, so each Wait(1) in Tick spans exactly one scoring.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The opera minigame on the example's scene; what was picked at random is read from what a player
/// sees.
/// </summary>
public class OperaTests : HostTest
{
	static OperaScene Start()
	{
		OperaScene scene = OperaScene.Build();
		// One frame is stepped after building so the scene runs once before any test reads it.
		Host.Step(1 / 60f);
		return scene;
	}

	static GameObject Auditioning(OperaScene scene)
	{
		// Single throws unless exactly one actor's name equals the on-stage text.
		return scene.manager.PossibleActors.Single(actor => actor.GetComponent<ActorInfo>().ActorName == scene.selector.on_stage_name.text);
	}

	static GameObject[] Singing(OperaScene scene)
	{
		// An actor counts as singing when its SingingVoice object is active itself, whatever its
		// parents' state.
		return scene.manager.PossibleActors.Where(actor => actor.GetComponent<ActorInfo>().SingingVoice.activeSelf).ToArray();
	}

	/// <summary>
	/// Casts three actors and waits half a second: the opera is in its first scene, between two
	/// scorings.
	/// </summary>
	static OperaScene StartOpera()
	{
		OperaScene scene = Start();
		for (int i = 0; i < 3; ++i)
		{
			// Each cast moves the audition on to an uncast actor, so three calls cast three
			// different actors.
			scene.selector.CastCurrentActor();
		}
		Wait(0.5f);
		return scene;
	}

	static tk2dUIToggleButton[] Toggles(OperaScene scene)
	{
		return scene.manager.ChosenActors.SelectMany(actor => actor.GetComponent<ActorController>().my_singing_buttons).ToArray();
	}

	static int Note(tk2dUIToggleButton toggle)
	{
		// The note is the spriteId of the first tk2dSprite found on the toggle or beneath it,
		// inactive ones included.
		return toggle.gameObject.GetComponentsInChildren<tk2dSprite>(true)[0].spriteId;
	}

	/// <summary>
	/// The spriteIds of a row of sheet notes; hidden slots are left out.
	/// </summary>
	static List<int> Row(GameObject[] sheet_notes)
	{
		return sheet_notes.Where(note => note.activeSelf).Select(note => note.GetComponent<tk2dSprite>().spriteId).ToList();
	}

	static void Sing(OperaScene scene, IEnumerable<int> notes)
	{
		foreach (tk2dUIToggleButton toggle in Toggles(scene))
		{
			// Every chosen toggle is set, so any note not listed is switched off; an empty list
			// silences everyone.
			toggle.IsOn = notes.Contains(Note(toggle));
		}
	}

	/// <summary>
	/// The score's change over one second, which holds one scoring.
	/// </summary>
	static int Tick(OperaScene scene)
	{
		int before = scene.manager.CurrentCrowdScore;
		Wait(1);
		return scene.manager.CurrentCrowdScore - before;
	}

	[Fact]
	public void SetUpPicksTheEmperorTheTogglesNotesAndTheSheetMusic()
	{
		// Console output during the build is captured for the SCENE lines, and stdout is restored
		// before any assertion can throw.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		OperaScene scene = Start();
		Console.SetOut(console);

		SpaceOperaManager manager = scene.manager;
		Assert.NotEqual(Gender.UNKNOWN, manager.EmperorGender);
		Assert.All(new[] {manager.EmperorName, manager.EmperorSurname, manager.EmperorTitle}, text => Assert.NotEqual(string.Empty, text));
		foreach (GameObject actor in manager.PossibleActors)
		{
			int[] notes = actor.GetComponent<ActorController>().my_singing_buttons.Select(Note).ToArray();
			Assert.Equal(notes.Length, notes.Distinct().Count());
			// Within one actor, the notes are all different and each lies between 1 and 6.
			Assert.All(notes, note => Assert.InRange(note, 1, 6));
		}
		// Each SCENE line holds slash-separated notes after a colon, with -1 marking an empty
		// slot. Counting the remaining notes must give 1,1,2,1,3,2,1,3 across eight scenes,
		// whichever notes were picked.
		int[] notes_per_scene = printed.ToString().Split('\n').Where(line => line.Contains("SCENE"))
			.Select(line => line.Split(':')[1].Split('/').Count(note => note.Trim() != "-1")).ToArray();
		Assert.Equal(new[] {1, 1, 2, 1, 3, 2, 1, 3}, notes_per_scene);
	}

	[Fact]
	public void AuditionShowsOneActorAndOnlyItsVoice()
	{
		OperaScene scene = Start();
		GameObject actor = Auditioning(scene);
		tk2dSprite sprite = actor.GetComponent<ActorInfo>().ActorSprite;
		// The on-stage sprite copies the actor's spriteId and vertical scale.
		Assert.Equal(sprite.spriteId, scene.selector.on_stage_sprite.spriteId);
		Assert.Equal(sprite.scale.y, scene.selector.on_stage_sprite.scale.y);
		Assert.Equal(new[] {actor}, Singing(scene));

		scene.selector.SelectNextActor();
		Assert.NotSame(actor, Auditioning(scene));
		Assert.Equal(new[] {Auditioning(scene)}, Singing(scene));
		scene.selector.SelectPrevActor();
		Assert.Same(actor, Auditioning(scene));
	}

	[Fact]
	public void BrowsingWrapsRoundAndSkipsCastActors()
	{
		OperaScene scene = Start();
		GameObject[] actors = scene.manager.PossibleActors;
		// The loop advances until actors[4] is auditioning, limited to one pass. The next step
		// wraps around to actors[0].
		for (int i = 0; i < actors.Length && Auditioning(scene) != actors[4]; ++i)
		{
			scene.selector.SelectNextActor();
		}
		scene.selector.SelectNextActor();
		Assert.Same(actors[0], Auditioning(scene));
		// Casting actors[0] moves the audition on to actors[1]. Stepping back then skips the cast
		// actors[0] and wraps to actors[4].
		scene.selector.CastCurrentActor();
		Assert.Same(actors[1], Auditioning(scene));
		scene.selector.SelectPrevActor();
		Assert.Same(actors[4], Auditioning(scene));
		scene.selector.SelectNextActor();
		Assert.Same(actors[1], Auditioning(scene));
	}

	[Fact]
	public void CastActorsSlideOntoTheStageInOrderAndTheThirdStartsTheOpera()
	{
		OperaScene scene = Start();
		GameObject first = Auditioning(scene);
		scene.selector.CastCurrentActor();
		Assert.Same(first, scene.manager.ChosenActors[0]);
		Assert.True(first.activeSelf);
		Assert.NotSame(first, Auditioning(scene));
		// Each cast actor rests at its stage position raised by half its sprite height.
		Vector2 spot = scene.manager.StagePositions[0].transform.position + new Vector3(0, first.GetComponent<ActorInfo>().ActorSprite.scale.y / 2, 0);
		// The actor starts 10 units left of its spot. After 0.5 s the remaining gap is 2.5, and by
		// 1.1 s it has arrived within 0.01.
		AssertNear(spot + new Vector2(-10, 0), first.transform.position);
		Wait(0.5f);
		AssertNear(spot + new Vector2(-2.5f, 0), first.transform.position);
		Wait(0.6f);
		AssertNear(spot, first.transform.position, 0.01f);

		GameObject second = Auditioning(scene);
		scene.selector.CastCurrentActor();
		GameObject third = Auditioning(scene);
		// The object stays inactive until the third cast, and then every chosen actor's toggles
		// become visible.
		Assert.False(scene.selector.activate_when_cast_filled.activeSelf);
		scene.selector.CastCurrentActor();
		Assert.Equal(new[] {first, second, third}, scene.manager.ChosenActors);
		Assert.True(scene.selector.activate_when_cast_filled.activeSelf);
		Assert.All(Toggles(scene), toggle => Assert.True(toggle.gameObject.activeSelf));
	}

	[Fact]
	public void OperaShowsTheSheetRowsSceneBySceneThenFinishes()
	{
		OperaScene scene = StartOpera();
		// The three actors' toggles together cover six different notes.
		Assert.Equal(6, Toggles(scene).Select(Note).Distinct().Count());
		// The first row is read 5 s into the opera, and each later row 10 s after the one before.
		Wait(4.5f);
		int[] notes_per_scene = new[] {1, 1, 2, 1, 3, 2, 1, 3};
		List<int> preview = null;
		for (int i = 0; i < notes_per_scene.Length; ++i)
		{
			List<int> row = Row(scene.manager.SheetNotesCurrent);
			Assert.Equal(notes_per_scene[i], row.Count);
			// Each row must equal the preview that was shown as the next row during the previous
			// scene.
			if (preview != null)
				Assert.Equal(preview, row);
			preview = Row(scene.manager.SheetNotesNext);
			Toggles(scene)[0].IsOn = true;
			Wait(10);
		}
		// After the eighth scene the next row is empty, the completion object is on, the toggles
		// are hidden and no one sings. One more frame then activates exactly one verdict.
		Assert.Empty(preview);
		Assert.True(scene.manager.ActivateOnOperaComplete.activeSelf);
		Assert.All(Toggles(scene), toggle => Assert.False(toggle.gameObject.activeSelf));
		Assert.Empty(Singing(scene));
		Host.Step(1 / 60f);
		Assert.Single(scene.manager.ActivateOnOperaComplete.GetComponent<ActivateOnScore>().Activations, verdict => verdict.activeSelf);
	}

	[Fact]
	public void SingingSetsTheVoicePitchAndReleasesNotes()
	{
		OperaScene scene = StartOpera();
		// By 1.2 s into the opera, with every toggle off, no actor is singing.
		Wait(0.7f);
		Assert.Empty(Singing(scene));
		GameObject actor = scene.manager.ChosenActors[0];
		AudioSource voice = actor.GetComponent<ActorInfo>().SingingVoice.GetComponent<AudioSource>();
		float pitch = voice.pitch;
		tk2dUIToggleButton[] toggles = actor.GetComponent<ActorController>().my_singing_buttons;

		// Within one frame, the second toggle makes its actor sing at 1.25 times the base pitch.
		// It also spawns one emote showing that note, 1 unit above the actor.
		toggles[1].IsOn = true;
		Host.Step(1 / 60f);
		Assert.Equal(new[] {actor}, Singing(scene));
		Assert.Equal(pitch * 1.25f, voice.pitch, 0.001f);
		GameObject emote = Assert.Single(scene.emotes);
		Assert.Equal(Note(toggles[1]), emote.GetComponent<tk2dSprite>().spriteId);
		AssertNear(actor.transform.position + new Vector3(0, 1, 0), emote.transform.position);

		// With the first toggle also on, 0.9 s later the pitch is back at base and there are three
		// emotes in total.
		toggles[0].IsOn = true;
		Wait(0.9f);
		Assert.Equal(pitch, voice.pitch, 0.001f);
		Assert.Equal(3, scene.emotes.Count);
		Sing(scene, new int[0]);
		Host.Step(1 / 60f);
		Assert.Empty(Singing(scene));
	}

	[Fact]
	public void CrowdScoresTheSungNotesOnceASecond()
	{
		OperaScene scene = StartOpera();
		// Setting toggles causes no immediate score change, so the score is still the opening 50.
		// Singing exactly the current row then adds 3 at each scoring.
		Sing(scene, Row(scene.manager.SheetNotesCurrent));
		Assert.Equal(50, scene.manager.CurrentCrowdScore);
		Assert.Equal(3, Tick(scene));
		Assert.Equal(3, Tick(scene));
	}

	[Fact]
	public void WrongAndMissingNotesArePenalisedMoreWhenSeveral()
	{
		OperaScene scene = StartOpera();
		List<int> required = Row(scene.manager.SheetNotesCurrent);
		// These are the chosen toggles' notes that are not in the current row.
		int[] wrong = Toggles(scene).Select(Note).Except(required).ToArray();
		// Singing nothing gives -2. The row plus one wrong note gives 1, which is 2 below the full
		// +3. Two wrong notes give -1, which is 4 below. One wrong note alone gives -4.
		Sing(scene, new int[0]);
		Assert.Equal(-2, Tick(scene));
		Sing(scene, required.Concat(wrong.Take(1)));
		Assert.Equal(1, Tick(scene));
		Sing(scene, required.Concat(wrong.Take(2)));
		Assert.Equal(-1, Tick(scene));
		Sing(scene, wrong.Take(1));
		Assert.Equal(-4, Tick(scene));
	}

	[Fact]
	public void SingingSomeRequiredNotesEarnsThePartialBonus()
	{
		OperaScene scene = StartOpera();
		// Up to eight 10 s scenes are skipped until a row needs at least two distinct notes.
		for (int i = 0; i < 8 && Row(scene.manager.SheetNotesCurrent).Distinct().Count() < 2; ++i)
		{
			Wait(10);
		}
		List<int> required = Row(scene.manager.SheetNotesCurrent);
		Sing(scene, required.Take(1));
		// Resetting to 50 keeps the next scoring clear of the 0 and 100 bounds.
		scene.manager.CurrentCrowdScore = 50;
		int correct = required.Count(note => note == required[0]);
		int missing = required.Count - correct;
		// A row of two distinct notes with one of them sung gives 1+1-1-1 = 0.
		Assert.Equal(1 + correct - missing + (missing == 1 ? -1 : -2), Tick(scene));
	}

	[Fact]
	public void ScoreStaysWithinItsBounds()
	{
		OperaScene scene = StartOpera();
		Sing(scene, Row(scene.manager.SheetNotesCurrent));
		// From 99, a +3 scoring stops at 100; from 1, a -2 scoring stops at 0.
		scene.manager.CurrentCrowdScore = 99;
		Wait(1);
		Assert.Equal(100, scene.manager.CurrentCrowdScore);
		Sing(scene, new int[0]);
		scene.manager.CurrentCrowdScore = 1;
		Wait(1);
		Assert.Equal(0, scene.manager.CurrentCrowdScore);
	}

	static string Reaction(OperaScene scene, int score)
	{
		// The function sets the score, waits 7.1 s and returns the first word of each emperor
		// sound still playing. It stops every sound so that the next call starts in silence.
		scene.manager.CurrentCrowdScore = score;
		Wait(7.1f);
		string played = string.Empty;
		foreach (AudioSource sound in scene.emperor.gameObject.GetComponentsInChildren<AudioSource>())
		{
			if (sound.isPlaying)
				played += sound.name.Split(' ')[0];
			sound.Stop();
		}
		return played;
	}

	[Fact]
	public void EmperorIsAmusedByGainsLaughsAtDropsAndDislikesLowScores()
	{
		OperaScene scene = Start();
		// The scores follow one another: 50→65 gives amused, 65→60 gives laugh, 60→69 gives
		// nothing, and 69→5 gives dislike.
		Assert.Equal("amused", Reaction(scene, 65));
		Assert.Equal("laugh", Reaction(scene, 60));
		Assert.Equal(string.Empty, Reaction(scene, 69));
		Assert.Equal("dislike", Reaction(scene, 5));
	}

	[Fact]
	public void ScoreTextFollowsTheScoreAndTheVerdictIsTheFirstThresholdAbove()
	{
		OperaScene scene = Start();
		scene.manager.CurrentCrowdScore = 40;
		// Within one frame the text shows 40, and opening the verdicts activates the second of
		// three.
		Host.Step(1 / 60f);
		Assert.Equal("40", scene.score_text.text);
		scene.manager.ActivateOnOperaComplete.SetActive(true);
		Host.Step(1 / 60f);
		GameObject[] verdicts = scene.manager.ActivateOnOperaComplete.GetComponent<ActivateOnScore>().Activations;
		Assert.Equal(new[] {false, true, false}, verdicts.Select(verdict => verdict.activeSelf));
	}

	[Fact]
	public void EmperorTextsShowTitleNameAndPronouns()
	{
		OperaScene scene = Start();
		SpaceOperaManager manager = scene.manager;
		bool female = manager.EmperorGender == Gender.FEMALE;
		// For a female emperor, HIS in the title becomes HER.
		Assert.Equal(female ? manager.EmperorTitle.Replace("HIS", "HER") : manager.EmperorTitle, scene.title_text.text);
		Assert.Equal(manager.EmperorName + " " + manager.EmperorSurname, scene.name_text.text);
		string his = female ? "her" : "his";
		Assert.Equal("Sing for " + his + " glory, please " + (female ? "her" : "him") + ", or feed " + his + " pets!", scene.pronoun_text.text);

		// A name component added later with use_fullname off shows only the given name after one
		// frame.
		SetEmperorName given_name = new GameObject("Given name").AddComponent<SetEmperorName>();
		given_name.gameObject.AddComponent<tk2dTextMesh>();
		given_name.use_fullname = false;
		Host.Step(1 / 60f);
		Assert.Equal(manager.EmperorName, given_name.GetComponent<tk2dTextMesh>().text);
	}

	[Theory]
	[InlineData(Gender.MALE, "HIS HOLINESS: praise him")]
	[InlineData(Gender.FEMALE, "HER HOLINESS: praise her")]
	[InlineData(Gender.UNKNOWN, "ITS HOLINESS: praise it")]
	public void PronounsFollowTheRulersGender(Gender gender, string expected)
	{
		OperaScene scene = Start();
		scene.manager.EmperorGender = gender;
		tk2dTextMesh decree = new GameObject("Decree").AddComponent<tk2dTextMesh>();
		decree.text = "HIS HOLINESS: praise him";
		decree.gameObject.AddComponent<GenderNeutrality>();
		// After one frame, HIS and him become HER and her for female, ITS and it for unknown, and
		// stay unchanged for male.
		Host.Step(1 / 60f);
		Assert.Equal(expected, decree.text);
	}
}
