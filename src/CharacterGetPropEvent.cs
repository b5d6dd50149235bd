/*
 * Carries which character received which PropSpawnType, plus a duration that defaults to 0 when
 * the caller omits it.
 */
using UnityEngine;

public class CharacterGetPropEvent : GameEvent {
	public const string Name = "CHARACTER_GET_PROP_EVT";
	public CharacterControl characterCtrl;
	public PropSpawnType propType;
	public float duration;

	public CharacterGetPropEvent(CharacterControl characterCtrl, PropSpawnType propType, float duration = 0f) : base (Name)
	{
		this.characterCtrl = characterCtrl;
		this.propType = propType;
		this.duration = duration;
	}
}
