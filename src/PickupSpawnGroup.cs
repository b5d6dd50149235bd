using UnityEngine;

/// <summary>
/// A group of coins of one kind, shown from the pool at their positions.
/// </summary>
public class PickupSpawnGroup : MonoBehaviour
{
    public int spawnID = 1;
    public SpawnGroupType spawnGroupType;
    public Vector3[] position;
    [HideInInspector]
    public bool isSpawned = false;
    [HideInInspector]
    public GameObject[] pickupArr;

    public Vector3 FirstPickupPosition()
    {
        throw new System.NotImplementedException();
    }

    public void ShowPickup()
    {
        throw new System.NotImplementedException();
    }

    public void HidePickup(int index)
    {
        throw new System.NotImplementedException();
    }

    public void Serialize()
    {
        throw new System.NotImplementedException();
    }

    public PickupSpawnGroupInfo GetInfo()
    {
        throw new System.NotImplementedException();
    }

    public void Deserialize()
    {
        throw new System.NotImplementedException();
    }
}
