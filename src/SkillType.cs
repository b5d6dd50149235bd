/// <summary>
/// Skills for SkillControl; NONE is the state once a skill's effect starts.
/// </summary>
public enum SkillType
{
    NONE,
    FLY_BY_ITEM,
    SPEEDUP,
    RIDE_DRIVER,
    FLY_BY_PET,
    GrowUp,
    MAGNET,
    CLEANOBSTACLE,
    PET_SHEXIAN2,
    WEAPON_SKILL1
}
