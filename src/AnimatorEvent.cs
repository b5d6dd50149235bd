/*
 * Event named Player_Animator_Evt carrying an AnimatorEventType and an integer param that defaults
 * to 0.
 */
using UnityEngine;

public class AnimatorEvent : GameEvent {
	public const string Name = "Player_Animator_Evt";
	public AnimatorEventType eventType;
	public int param = 0;

	public AnimatorEvent (AnimatorEventType type, int _param = 0) : base (Name)
	{
		eventType = type;
		param = _param;
	}
}
