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

    /// <summary>
    /// Editor: keeps the coins' local positions, and the spline points' through SpawnCreater,
    /// which then takes the point objects away.
    /// </summary>
    public void Serialize()
    {
        PickupSpawn[] pickups = GetComponentsInChildren<PickupSpawn>(true);
        position = new Vector3[pickups.Length];
        for (int i = 0; i < pickups.Length; i++)
            position[i] = pickups[i].transform.localPosition;
        GetComponent<SpawnCreater>().HideSplineController();
    }

    public PickupSpawnGroupInfo GetInfo()
    {
        SpawnCreater creater = GetComponent<SpawnCreater>();
        PickupSpawnGroupInfo info = new PickupSpawnGroupInfo();
        info.groupName = name;
        info.position = transform.localPosition;
        info.rotation = transform.localRotation;
        info.pickupID = spawnID;
        info.groupType = spawnGroupType;
        info.pickUpsPos = position;
        info.splinePointsPos = creater.splinePointsPos;
        info.pickupNum = creater.goldNum;
        return info;
    }

    /// <summary>
    /// Editor: the spline points back from their saved positions and a coin of spawnID at each
    /// saved position.
    /// </summary>
    public void Deserialize()
    {
        SpawnCreater creater = GetComponent<SpawnCreater>();
        creater.ShowSpineController();
        creater.golds = new GameObject[position.Length];
        for (int i = 0; i < position.Length; i++)
        {
            GameObject coin = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.收集物, spawnID);
            coin.transform.parent = transform;
            coin.transform.localPosition = position[i];
            creater.golds[i] = coin;
        }
        creater.isCreatedGold = true;
    }
}
