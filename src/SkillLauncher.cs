/// <summary>
/// Who launches a skill; onSkillShowOver passes PLAYER to UseMagnet.
/// </summary>
public enum SkillLauncher
{
    NONE,
    PLAYER
}
