/// <summary>
/// Keys of the saved game values.
/// </summary>
public enum G_DataType
{
    LEVEL,
    ACTIVITY_TYPE,
    GAME_MODE,
    TestGun,
    GetPickup,
    CompareMonster,
    MSG_REMOVE,
    GE_IsGuide = 105
}
