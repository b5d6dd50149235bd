using UnityEngine;

/// <summary>
/// A monster of an obstacle plan, saved by ObstacleGroup.
/// </summary>
[System.Serializable]
public class MonsterFieldInfo
{
    public int monsterID;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    [System.NonSerialized]
    public bool isSpawned = false;

    public static MonsterFieldInfo CreateMonsterFieldInfo(MonsterControl monster)
    {
        MonsterFieldInfo info = new MonsterFieldInfo();
        Transform trans = monster.transform;
        info.monsterID = monster.monsterID;
        info.localPosition = trans.localPosition;
        info.localRotation = trans.localRotation;
        info.localScale = trans.localScale;
        return info;
    }

    /// <summary>
    /// Places the monster, already under its group, where the plan saved it.
    /// </summary>
    public void SetMonsterFileInfo(MonsterControl monster)
    {
        Transform trans = monster.transform;
        trans.localPosition = localPosition;
        trans.localRotation = localRotation;
        trans.localScale = localScale;
    }
}
