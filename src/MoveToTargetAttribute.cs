using UnityEngine;

/// <summary>
/// 向目标移动: toward target at speed.
/// </summary>
[System.Serializable]
public class MoveToTargetAttribute
{
    [System.NonSerialized]
    public Transform target;
    public float speed = 5f;

    public void Init(Transform self, Transform movableTrans)
    {
        throw new System.NotImplementedException();
    }

    public void Update()
    {
        throw new System.NotImplementedException();
    }
}
