/*
 * Announces entry onto a Ground; the constructor does not set playerControl, which stays null.
 */
using UnityEngine;

public class CharacterEnterGroundEvent : GameEvent {
	public const string Name = "CHARACTER_ENTER_GROUND_EVT";
	public Ground ground;
	public CharacterControl playerControl;

	public CharacterEnterGroundEvent(Ground ground) : base (Name)
	{
		this.ground = ground;
	}
}
