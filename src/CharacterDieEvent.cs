/*
 * Data-free event for a character death, identified only by its Name.
 */
using UnityEngine;

public class CharacterDieEvent : GameEvent {
	public const string Name = "CHARACTER_DIE_EVT";

	public CharacterDieEvent () : base (Name)
	{
	}
}
