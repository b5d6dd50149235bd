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
        return transform.TransformPoint(position[0]);
    }

    /// <summary>
    /// One pickup of spawnID from the pool at each position.
    /// </summary>
    public void ShowPickup()
    {
        pickupArr = new GameObject[position.Length];
        for (int i = 0; i < position.Length; i++)
        {
            GameObject pickup = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, spawnID);
            pickup.transform.parent = transform;
            pickup.transform.localPosition = position[i];
            pickup.SetActive(true);
            pickupArr[i] = pickup;
        }
    }

    /// <summary>
    /// Back to the pool unless collected already (a collected one may be in use elsewhere).
    /// </summary>
    public void HidePickup(int index)
    {
        if (pickupArr[index] != null && pickupArr[index].transform.parent == transform)
            SpawnManager.Instance.AddObjectToPool(pickupArr[index]);
        pickupArr[index] = null;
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
