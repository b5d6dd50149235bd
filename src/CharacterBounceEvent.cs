/*
 * Carries a bounce for a character from startPos to target, with a horizontal speed and gravity;
 * the constructor takes speedX before gravity.
 */
using UnityEngine;

public class CharacterBounceEvent : GameEvent {
	public const string Name = "CHARACTER_BOUNCE_EVT";
	public Vector3 target;
	public Vector3 startPos;
	public float gravity;
	public float speedX;
	public CharacterControl playerControl;

	public CharacterBounceEvent (Vector3 target, Vector3 startPos, float speedX, float gravity,CharacterControl playerControl) : base (Name)
	{
		this.target = target;
		this.startPos = startPos;
		this.speedX = speedX;
		this.gravity = gravity;
		this.playerControl = playerControl;
	}
}
