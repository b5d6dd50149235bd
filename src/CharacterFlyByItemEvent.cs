/*
 * Data-free event keyed by CHARACTER_USE_FLY_EVT, with no extra fields.
 */
using UnityEngine;

/// <summary>
/// 玩家使用飞⾏卷轴使⽤飞⾏技能事件
/// </summary>
public class CharacterFlyByItemEvent : GameEvent {
	public const string Name = "CHARACTER_USE_FLY_EVT";
	public CharacterFlyByItemEvent () : base (Name)
	{
	}

}
