using UnityEngine;

/// <summary>
/// 原地漂浮: floats in place.
/// </summary>
[System.Serializable]
public class WaveObstacleAttribute
{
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
}
