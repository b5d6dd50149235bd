/*
 * Carries an ObstacleComponent together with the CharacterControl involved, so a handler receives
 * both from one event.
 */
using UnityEngine;

public class CharacterGetObstacleEvent : GameEvent {
	public const string Name = "CHARACTER_GET_OBSTACLE_EVT";
	public ObstacleComponent obstacleComp;
	public CharacterControl playerControl;

	public CharacterGetObstacleEvent (ObstacleComponent obstacleComp, CharacterControl playerControl) : base (Name)
	{
		this.obstacleComp = obstacleComp;
		this.playerControl = playerControl;
	}
}
