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
        throw new System.NotImplementedException();
    }

    public void SetMonsterFileInfo(MonsterControl monster)
    {
        throw new System.NotImplementedException();
    }
}
