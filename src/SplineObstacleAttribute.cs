using UnityEngine;

/// <summary>
/// 曲线移动: along its points at speed.
/// </summary>
[System.Serializable]
public class SplineObstacleAttribute
{
    public bool drawGizmos = true;
    public bool needActive = false;
    public float ActiveDistance = 0;
    public float speed = 5f;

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

    public void Deserialize(ObstacleComponentFieldInfo info, Transform trans)
    {
        throw new System.NotImplementedException();
    }

    public void DrawGizmos(Transform trans)
    {
    }
}
