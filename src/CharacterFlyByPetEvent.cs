/*
 * Pet-driven flight event carrying a duration, which defaults to 5 when omitted.
 */
using UnityEngine;

public class CharacterFlyByPetEvent : GameEvent {
	public const string Name = "CHARACTER_FLY_BY_PET_EVT";
	public float duration;
	
	public CharacterFlyByPetEvent (float duration = 5f) : base (Name)
	{
		this.duration = duration;
	}
}
