/*
 * Acceleration event whose full constructor carries the character and acceleration time; the
 * flag-only form leaves characterCtrl null and accTime 0.
 */
using UnityEngine;

public class CharacterAccEvent : GameEvent {
	public const string Name = "CHARACTER_ACC_EVT";
	public bool isAcc;
	public CharacterControl characterCtrl;
	public float accTime;
	
	public CharacterAccEvent (bool isAcc, CharacterControl characterCtrl, float accTime) : base (Name)
	{
		this.isAcc = isAcc;
		this.characterCtrl = characterCtrl;
		this.accTime = accTime;
	}

    public CharacterAccEvent(bool isAcc)
        : base(Name) {
        this.isAcc = isAcc;
        characterCtrl = null;
    }
}
