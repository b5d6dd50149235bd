using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The monsters now on the ground.
/// </summary>
public class MonsterManager : MonoBehaviour
{
    public static MonsterManager Instance;

    public List<Transform> monsters = new List<Transform>();

    void Awake()
    {
        Instance = this;
    }

    public void AddMonsterInGround(Transform monster)
    {
        if (!monsters.Contains(monster))
            monsters.Add(monster);
    }

    public void RemoveMonsterOutGround(Transform monster)
    {
        throw new System.NotImplementedException();
    }
}
