/*
 * Magnet event carrying a duration, which defaults to 10 when callers omit it.
 */
using UnityEngine;

public class CharacterUseMagnetEvent : GameEvent {
	public const string Name = "CHARACTER_US_MANET_EVT";
	public float duration;
	
	public CharacterUseMagnetEvent (float duration = 10) : base (Name)
	{
		this.duration = duration;
	}
}
