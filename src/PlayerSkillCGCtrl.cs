/// <summary>
/// The role's skill cutscene.
/// </summary>
public class PlayerSkillCGCtrl : LevelCGCtrl
{
}
