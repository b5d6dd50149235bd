using UnityEngine;
using System.Reflection;

/// <summary>
/// The settings of an ObstacleMoveComponent, as the editor saves them: the type and a copy of
/// each attribute.
/// </summary>
[System.Serializable]
public class MoveComponentFieldInfo
{
    public ObstacleMoveType type;
    public MoveObstacleAttribute moveObstacleAttribute;
    public WaveObstacleAttribute waveObstacleAttribute;
    public SplineObstacleAttribute splineObstacleAttribute;
    public MoveToTargetAttribute move2TargetAttribute;
    public CircleAttribute circleAttribute;

    static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    public static MoveComponentFieldInfo CreateFieldInfo(ObstacleMoveComponent moveComponent)
    {
        MoveComponentFieldInfo info = new MoveComponentFieldInfo();
        info.type = moveComponent.type;
        info.moveObstacleAttribute = Copy(moveComponent.moveObstacleAttribute);
        info.waveObstacleAttribute = Copy(moveComponent.waveObstacleAttribute);
        info.splineObstacleAttribute = Copy(moveComponent.splineObstacleAttribute);
        info.move2TargetAttribute = Copy(moveComponent.move2TargetAttribute);
        info.circleAttribute = Copy(moveComponent.circleAttribute);
        return info;
    }

    /// <summary>
    /// Gives the component its own copies, so components set from one info move apart; its next
    /// Reset runs Init again for the new type.
    /// </summary>
    public void SetFieldInfoData(ObstacleMoveComponent moveComponent, Transform trans)
    {
        moveComponent.type = type;
        moveComponent.moveObstacleAttribute = Copy(moveObstacleAttribute);
        moveComponent.waveObstacleAttribute = Copy(waveObstacleAttribute);
        moveComponent.splineObstacleAttribute = Copy(splineObstacleAttribute);
        moveComponent.move2TargetAttribute = Copy(move2TargetAttribute);
        moveComponent.circleAttribute = Copy(circleAttribute);
        moveComponent.NeedReInit();
    }

    static T Copy<T>(T attribute) where T : class
    {
        return attribute == null ? null : (T)clone.Invoke(attribute, null);
    }
}
