/// <summary>
/// Nine level kinds, valued 0 (GetPickup) to 8 (CatchRide) by declaration order.
/// </summary>
public enum LevelType
{
    GetPickup,
    GetObstacle,
    GetProp,
    RunDistance,
    RunTime,
    KillMonster,
    KillBoss,
    CatchNPC,
    CatchRide
}
