using UnityEngine;

/// <summary>
/// A coin group of an obstacle plan, saved by ObstacleGroup.
/// </summary>
[System.Serializable]
public class PickupSpawnGroupInfo
{
    public string groupName;
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public int pickupID = 1;
    public SpawnGroupType groupType;
    public Vector3[] pickUpsPos;
    public Vector3[] splinePointsPos;
    public int pickupNum;
}
