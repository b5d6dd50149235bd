/*
 * Moves a part back and forth between two local points, heading first from pointA to pointB. Init
 * must run before Reset and Update, which both use the transform it stores. Serialized and
 * Deserialize copy the points, speed and activation settings to and from an obstacle's saved info.
 */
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
    /// <summary>
    /// Local positions of the moving part: it starts at pointA and turns at each end.
    /// </summary>
    public Vector3 pointA;
    public Vector3 pointB;

    private Transform movableTrans;
    private Vector3 target;

    public void Init(Transform self, Transform movableTrans)
    {
        this.movableTrans = movableTrans;
    }

    public void Reset()
    {
        movableTrans.localPosition = pointA;
        target = pointB;
    }

    public void Update()
    {
        movableTrans.localPosition = Vector3.MoveTowards(movableTrans.localPosition, target, Speed * Time.deltaTime);
        // MoveTowards returns the target itself once a step reaches it, so this equality holds;
        // with Speed 5 and a 0.02 s frame, each step is 0.1.
        if (movableTrans.localPosition == target)
            target = target == pointB ? pointA : pointB;
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.movePointA = pointA;
        info.movePointB = pointB;
        info.moveSpeed = Speed;
        info.moveNeedActive = needActive;
        info.moveActiveDistance = ActiveDistance;
    }

    public void Deserialize(ObstacleComponentFieldInfo info)
    {
        pointA = info.movePointA;
        pointB = info.movePointB;
        Speed = info.moveSpeed;
        needActive = info.moveNeedActive;
        ActiveDistance = info.moveActiveDistance;
    }

    public void DrawGizmos(Transform trans)
    {
    }
}
