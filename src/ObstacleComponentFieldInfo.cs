using UnityEngine;

/// <summary>
/// An obstacle of an obstacle plan, saved by ObstacleGroup.
/// </summary>
[System.Serializable]
public class ObstacleComponentFieldInfo
{
    public int obstacleID;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    /// <summary>
    /// 曲线移动: the path of the moving part, local to the obstacle.
    /// </summary>
    public Vector3[] splinePoints;
    public float showRate = 1;
    /// <summary>
    /// 两点移动: the MoveObstacleAttribute of this placement.
    /// </summary>
    public Vector3 movePointA;
    public Vector3 movePointB;
    public float moveSpeed;
    public bool moveNeedActive;
    public float moveActiveDistance;
    [System.NonSerialized]
    public bool isSpawned = false;
    [System.NonSerialized]
    public bool isHide = false;
}
