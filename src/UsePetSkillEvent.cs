/*
 * Pet skill event carrying the SkillType used and a duration that defaults to 0.
 */
using UnityEngine;

public class UsePetSkillEvent : GameEvent {
	public const string Name = "USE_PET_SKILL_EVT";
	public SkillType skillType;
	public float duration;

	public UsePetSkillEvent (SkillType skillType, float duration = 0f) : base (Name)
	{
		this.skillType = skillType;
		this.duration = duration;
	}
}
