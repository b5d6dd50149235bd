/*
 * Data-free event keyed by CHARACTER_RESURRECTION_EVT; handlers react to the name alone.
 */
using UnityEngine;

public class CharacterResurrectionEvent : GameEvent {
	public const string Name = "CHARACTER_RESURRECTION_EVT";
	
	public CharacterResurrectionEvent () : base (Name)
	{
	}
}
