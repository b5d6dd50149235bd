/*
 * Event whose Name equals its class name, carrying the CharacterControl passed to the constructor.
 */
using UnityEngine;

/// <summary>
/// 角色碰撞到宠物Boss的特殊障碍事件
/// </summary>
public class CharacterHitPetBossEvent : GameEvent {
	public const string Name = "CharacterHitPetBossEvent";
	public CharacterControl characterCtrl;

	public CharacterHitPetBossEvent (CharacterControl _characterCtrl) : base (Name)
	{
		characterCtrl = _characterCtrl;
	}
}
