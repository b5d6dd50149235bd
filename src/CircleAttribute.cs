using UnityEngine;

/// <summary>
/// 圆形移动: round a centre.
/// </summary>
[System.Serializable]
public class CircleAttribute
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

    public void DrawGizmos(Transform trans)
    {
    }
}
