using UnityEngine;

/// <summary>
/// The settings of an ObstacleMoveComponent, as the editor saves them.
/// </summary>
[System.Serializable]
public class MoveComponentFieldInfo
{
    public static MoveComponentFieldInfo CreateFieldInfo(ObstacleMoveComponent moveComponent)
    {
        throw new System.NotImplementedException();
    }

    public void SetFieldInfoData(ObstacleMoveComponent moveComponent, Transform trans)
    {
        throw new System.NotImplementedException();
    }
}
