/*
 * Damage event carrying the amount and whether to shake the camera, which defaults to true.
 */
using UnityEngine;

public class CharacterGetHurtEvent : GameEvent {
	public const string Name = "CHARACTER_GET_HURT_EVT";
	public float damage;
	public bool shakeCamera;

	public CharacterGetHurtEvent (float damage, bool shakeCamera =true) : base (Name)
	{
		this.damage = damage;
		this.shakeCamera = shakeCamera;
	}
}
