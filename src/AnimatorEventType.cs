/// <summary>
/// Animator event kinds, numbered from Mission_Success as 0 to Need_Pet as 4.
/// </summary>
public enum AnimatorEventType
{
    Mission_Success,
    Mission_Failed,
    Pet_Idle,
    Role_Idle,
    Need_Pet
}
