/*
 * Reports a CharacterStateType together with the CharacterControl it applies to; the constructor
 * parameter type is stored as characterStateType.
 */
using UnityEngine;

public class CharacterStateChangeEvent : GameEvent {
	public const string Name = "CHARACTER_STATE_CHANGE_EVT";
	public CharacterStateType characterStateType;
	public CharacterControl playerControl;

	public CharacterStateChangeEvent (CharacterStateType type,CharacterControl playerControl) : base (Name)
	{
		this.characterStateType = type;
		this.playerControl = playerControl;
	}

}
