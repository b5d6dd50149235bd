using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The monsters now on the ground; each monster that dies counts for the kill goals.
/// </summary>
public class MonsterManager : MonoBehaviour
{
    public static MonsterManager Instance;

    public List<Transform> monsters = new List<Transform>();

    void Awake()
    {
        Instance = this;
        GameEventDispatcher.addEventListener(MonsterDieEvent.name, OnMonsterDie);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeEventListener(MonsterDieEvent.name, OnMonsterDie);
    }

    public void AddMonsterInGround(Transform monster)
    {
        if (!monsters.Contains(monster))
            monsters.Add(monster);
    }

    /// <summary>
    /// The monster leaves the ground and goes back to the spawn pool; one its group has already
    /// put back (inactive) only leaves the list.
    /// </summary>
    public void RemoveMonsterOutGround(Transform monster)
    {
        monsters.Remove(monster);
        if (monster.gameObject.activeSelf)
            SpawnManager.Instance.AddObjectToPool(monster.gameObject);
    }

    /// <summary>
    /// A monster whose health is gone, or a monster-kind obstacle cleared, is a kill; a monster
    /// left behind (MonsterAttack.RecycleMonster) is not.
    /// </summary>
    void OnMonsterDie(object sender, GameEvent evt)
    {
        MonsterDieEvent die = (MonsterDieEvent)evt;
        if (die.obstacleComp != null || die.monsterCtrl.CurHealth <= 0)
            GameDataManager.addVal(G_DataType.CompareMonster, 1);
    }
}
