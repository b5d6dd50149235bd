using UnityEngine;
/// <summary>
/// 追逐中 NPC距离玩家的距离减少事件
/// </summary>
public class DecreaseNPCDistanceEvent : GameEvent {
	public const string Name = "DECREASE_NPC_DISTANCE_EVT";
	/// <summary>
	/// The amount the chasing NPC gains on the player.
	/// </summary>
	public float descreaseDis;
	public DecreaseNPCDistanceEvent (float descreaseDis) : base (Name)
	{
		this.descreaseDis = descreaseDis;
	}
}
