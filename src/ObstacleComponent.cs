using UnityEngine;

/// <summary>
/// An obstacle on the road: its id in SpawnManager's prefabs, what touching it does, and its award.
/// </summary>
public class ObstacleComponent : MonoBehaviour
{
    public int obstacleID;
    public Transform obstacleTrans;
    public TriggerResult triggerResult;
    public StatisticsType staticsticsType;

    public Transform ObstacleTrans
    {
        get { return obstacleTrans; }
    }

    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public ObstacleComponentFieldInfo Serialized()
    {
        throw new System.NotImplementedException();
    }

    public void Deserialize(ObstacleComponentFieldInfo info)
    {
        throw new System.NotImplementedException();
    }

    public void CreateAward()
    {
        throw new System.NotImplementedException();
    }

    public void PlayTriggerAudio()
    {
        throw new System.NotImplementedException();
    }
}
