/*
 * Plain per-actor data that the selector and the controller read and write: display name and
 * sprite, cast flag, voice object and emote countdown.
 */
using UnityEngine;

public class ActorInfo : MonoBehaviour {
	public string ActorName;
	public tk2dSprite ActorSprite;
	public bool ActorIsInCast;
	public GameObject SingingVoice;
	
	public float EmoteTimer;
}
