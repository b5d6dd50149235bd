/*
 * Serializable record for one weighted drop entry in the monster drop table.
 */
using UnityEngine;

[System.Serializable]
public class MonsterDropItemConfig
{
    public int MonsterId = 1;
    public int ItemId = 1;
    public int Nums=1;
    public int DropWeight=1;
    public string ItemName = "";
    public int AfterLoopTimes = 1;
}
