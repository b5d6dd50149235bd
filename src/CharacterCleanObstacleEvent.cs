/*
 * Data-free event identified only by its Name string, CHARACTER_INVINCIBLE_EVT.
 */
using UnityEngine;

public class CharacterCleanObstacleEvent : GameEvent {
	public const string Name = "CHARACTER_INVINCIBLE_EVT";
	
	public CharacterCleanObstacleEvent () : base (Name)
	{
	}
}
