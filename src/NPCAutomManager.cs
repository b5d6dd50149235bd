using UnityEngine;

/// <summary>
/// Helpers the player calls in beside the ship.
/// </summary>
public class NPCAutomManager : MonoBehaviour
{
    public static NPCAutomManager instance;

    /// <summary>
    /// The helpers by id.
    /// </summary>
    public GameObject[] automPrefabs;
    /// <summary>
    /// The slots beside the ship, by position.
    /// </summary>
    public Transform[] automPoints;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Places helper id at slot pos, in place of the one there.
    /// </summary>
    public void CreateAutom(int pos, int id)
    {
        Transform point = automPoints[pos];
        foreach (Transform old in point)
            Destroy(old.gameObject);
        GameObject autom = (GameObject)Instantiate(automPrefabs[id], point.position, point.rotation);
        autom.transform.parent = point;
    }
}
