/*
 * Drives the scene from standard input. Main builds the scene, steps one frame so every
 * behaviour's Start runs, and prints the state. After that it echoes each non-blank line and runs
 * it through Run. It prints the new state when the command succeeds, or the reason it was skipped
 * when it does not. Run checks each command's arguments and the game's state before calling the
 * selector or a toggle, or before stepping frames. Show reads only the scene's objects, with one
 * exception: it stops every emperor sound it has listed.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for the opera minigame. It builds the scene, steps frames at
/// 60 a second and passes on the player's clicks, read as one command a line from standard input:
/// next, prev, cast, toggle ACTOR TOGGLE (0-based, cast actors in casting order), wait SECONDS.
/// </summary>
public static class Program
{
	/// <summary>
	/// With 60 frames a second, "wait 1" steps 60 frames.
	/// </summary>
	const float frame_time = 1 / 60f;

	public static void Main()
	{
		OperaScene scene = OperaScene.Build();
		Host.Step(frame_time);
		Show(scene);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces collapse, so "toggle  0   1" gives three words.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			string problem = Run(scene, words);
			if (problem != null)
				Console.WriteLine("  skipped: " + problem);
			else
				Show(scene);
		}
	}

	/// <summary>
	/// Carries out one command; returns why it can't, or null.
	/// </summary>
	static string Run(OperaScene scene, string[] words)
	{
		switch (words[0])
		{
		case "next":
		case "prev":
		case "cast":
		{
			if (words.Length != 1)
				return words[0] + " takes nothing after it";
			// Casting counts as over once the panel has been dismissed, or once the manager
			// reports a full cast.
			if (!scene.casting_panel.activeSelf || scene.manager.IsFullyCast())
				return "the casting is over";
			if (words[0] == "next")
				scene.selector.SelectNextActor();
			else if (words[0] == "prev")
				scene.selector.SelectPrevActor();
			else
				scene.selector.CastCurrentActor();
			return null;
		}
		case "toggle":
		{
			int actor, toggle;
			if (words.Length != 3 || !int.TryParse(words[1], out actor) || !int.TryParse(words[2], out toggle))
				return "toggle takes a cast actor and a toggle, both numbers";
			GameObject[] cast = scene.manager.ChosenActors;
			// The cast array can hold empty slots, so a null slot counts as no actor.
			if (actor < 0 || actor >= cast.Length || cast[actor] == null)
				return "no cast actor " + actor;
			tk2dUIToggleButton[] buttons = cast[actor].GetComponent<ActorController>().my_singing_buttons;
			// Only toggles whose object is shown can be flipped.
			if (toggle < 0 || toggle >= buttons.Length || !buttons[toggle].gameObject.activeSelf)
				return "no toggle " + toggle + " shown for " + cast[actor].name;
			// Setting IsOn also swaps which of the "On" and "Off" children is shown.
			buttons[toggle].IsOn = !buttons[toggle].IsOn;
			return null;
		}
		case "wait":
		{
			float seconds;
			// Parsing in the invariant culture reads "0.5" the same under any locale; negative
			// values are rejected.
			if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
				return "wait takes a number of seconds";
			// Rounds to whole frames: 0.5 s gives 30 steps, 0.01 s gives 0.6 and so 1 step, and
			// 0.005 s gives 0.3 and so no step.
			for (int frame = (int)Math.Round(seconds / frame_time); frame > 0; --frame)
			{
				Host.Step(frame_time);
			}
			return null;
		}
		}
		return "unknown command " + words[0];
	}

	/// <summary>
	/// Prints what a player would see and hear now.
	/// </summary>
	static void Show(OperaScene scene)
	{
		SpaceOperaManager manager = scene.manager;
		Console.WriteLine("  title: " + scene.title_text.text);
		Console.WriteLine("  name: " + scene.name_text.text);
		Console.WriteLine("  text: " + scene.pronoun_text.text);
		if (scene.casting_panel.activeSelf)
		{
			tk2dSprite stage = scene.selector.on_stage_sprite;
			Console.WriteLine("  audition: " + scene.selector.on_stage_name.text + " (sprite " + stage.spriteId + ", scale " + stage.scale.y.ToString(CultureInfo.InvariantCulture) + ")");
		}
		StringBuilder cast = new StringBuilder("  cast:");
		foreach (GameObject actor in manager.ChosenActors)
		{
			if (actor == null)
				continue;
			cast.Append(" " + actor.name + " [");
			foreach (tk2dUIToggleButton button in actor.GetComponent<ActorController>().my_singing_buttons)
			{
				// Hidden toggles are left out. The id comes from the first active sprite under the
				// toggle: "On" or "Off", both sprite 0 here, so only the on/off word tells them
				// apart.
				if (button.gameObject.activeSelf)
					cast.Append(" " + button.GetComponentInChildren<tk2dSprite>().spriteId + (button.IsOn ? " on" : " off"));
			}
			cast.Append(" ]");
		}
		Console.WriteLine(cast);
		Console.WriteLine("  sheet now:" + Row(manager.SheetNotesCurrent) + "   next:" + Row(manager.SheetNotesNext));
		Console.WriteLine("  score: " + scene.score_text.text);
		StringBuilder voices = new StringBuilder("  voices:");
		foreach (GameObject actor in manager.PossibleActors)
		{
			GameObject voice = actor.GetComponent<ActorInfo>().SingingVoice;
			if (voice.activeSelf)
				voices.Append(" " + actor.name + " at pitch " + voice.GetComponent<AudioSource>().pitch.ToString("0.00", CultureInfo.InvariantCulture) + ";");
		}
		Console.WriteLine(voices);
		// A destroyed emote converts to false, so this drops finished emotes before the count.
		scene.emotes.RemoveAll(emote => !emote);
		Console.WriteLine("  emotes: " + scene.emotes.Count);
		StringBuilder sounds = new StringBuilder("  emperor:");
		// Only sounds on active objects are listed. Stopping each one after reading it means the
		// next Show lists only sounds started since this one.
		foreach (AudioSource sound in scene.emperor.gameObject.GetComponentsInChildren<AudioSource>())
		{
			if (sound.isPlaying)
				sounds.Append(" " + sound.name);
			sound.Stop();
		}
		Console.WriteLine(sounds);
		if (manager.ActivateOnOperaComplete.activeSelf)
		{
			foreach (GameObject verdict in manager.ActivateOnOperaComplete.GetComponent<ActivateOnScore>().Activations)
			{
				if (verdict.activeSelf)
					Console.WriteLine("  verdict: " + verdict.name);
			}
		}
	}

	static string Row(GameObject[] sheet_notes)
	{
		StringBuilder row = new StringBuilder();
		foreach (GameObject note in sheet_notes)
		{
			// Prints the sprite id of each shown note and "-" for each hidden one.
			row.Append(note.activeSelf ? " " + note.GetComponent<tk2dSprite>().spriteId : " -");
		}
		return row.ToString();
	}
}
