/// <summary>
/// Drop mode; BossMonsterControl spells Normal as normal and Elegant as crowded.
/// </summary>
public enum MonsterModelType
{
    Normal,
    Elegant,
    normal = Normal,
    crowded = Elegant
}
