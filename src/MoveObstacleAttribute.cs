using UnityEngine;

/// <summary>
/// 两点移动: back and forth between two points at Speed.
/// </summary>
[System.Serializable]
public class MoveObstacleAttribute
{
    public bool needActive = false;
    public float ActiveDistance = 0;
    public float Speed = 5f;

    public void Init(Transform self, Transform movableTrans)
    {
        throw new System.NotImplementedException();
    }

    public void Reset()
    {
        throw new System.NotImplementedException();
    }

    public void Update()
    {
        throw new System.NotImplementedException();
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        throw new System.NotImplementedException();
    }

    public void Deserialize(ObstacleComponentFieldInfo info)
    {
        throw new System.NotImplementedException();
    }

    public void DrawGizmos(Transform trans)
    {
    }
}
