/*
 * Hit event carrying the affected CharacterControl, keyed by the name Character_Hit_Event.
 */
using UnityEngine;

public class CharacterHitEvent : GameEvent {
	public const string Name = "Character_Hit_Event";
	public CharacterControl characterCtrl;

    public CharacterHitEvent(CharacterControl characterCtrl) : base(Name) {
		this.characterCtrl = characterCtrl;
	}
}
