using UnityEngine;

/// <summary>
/// 向目标移动: toward target at speed; the target is the player unless one is set.
/// </summary>
[System.Serializable]
public class MoveToTargetAttribute
{
    [System.NonSerialized]
    public Transform target;
    public float speed = 5f;

    private Transform movableTrans;

    public void Init(Transform self, Transform movableTrans)
    {
        this.movableTrans = movableTrans;
        if (target == null)
            target = ObstacleMoveComponent.playerTrans;
    }

    public void Update()
    {
        movableTrans.position = Vector3.MoveTowards(movableTrans.position, target.position, speed * Time.deltaTime);
    }
}
