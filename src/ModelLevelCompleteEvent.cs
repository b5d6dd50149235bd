/*
 * Data-free event keyed by MODEL_LEVEL_COMPLETE_EVT; it carries no fields.
 */
using UnityEngine;


public class ModelLevelCompleteEvent : GameEvent {
	public const string Name = "MODEL_LEVEL_COMPLETE_EVT";
		
	public ModelLevelCompleteEvent() : base (Name)
	{
		
	}
}
