/*
 * Grow-up event whose only payload is a required duration value.
 */
using UnityEngine;

public class CharacterGrowUpEvent : GameEvent {
	public const string Name = "CHARACTER_GROW_UP_EVT";
	public float duration;
	
	public CharacterGrowUpEvent (float duration) : base (Name)
	{
		this.duration = duration;
	}
}
