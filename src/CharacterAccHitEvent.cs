/*
 * Acceleration event that also carries damage and a maximum speed; the flag-only constructor
 * leaves characterCtrl null and accTime, damage and maxSpeed at 0.
 */
using UnityEngine;

public class CharacterAccHitEvent : GameEvent {
	public const string Name = "CHARACTER_HIT_ACC_EVT";
	public bool isAcc;
	public CharacterControl characterCtrl;
	public float accTime;
	public float damage;
	public float maxSpeed;

	public CharacterAccHitEvent (bool isAcc, CharacterControl characterCtrl, float accTime, float _damage, float _maxSpeed) : base (Name)
	{
		this.isAcc = isAcc;
		this.characterCtrl = characterCtrl;
		this.accTime = accTime;
		damage = _damage;
		maxSpeed = _maxSpeed;
	}

    public CharacterAccHitEvent(bool isAcc)
        : base(Name) {
        this.isAcc = isAcc;
        characterCtrl = null;
    }
}
