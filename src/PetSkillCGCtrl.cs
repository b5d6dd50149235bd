/// <summary>
/// The pet's skill cutscene.
/// </summary>
public class PetSkillCGCtrl : LevelCGCtrl
{
}
