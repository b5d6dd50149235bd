/*
 * Decides, for endless mode, whether a drop spawns and which one, using time windows in
 * dropConfigs. GetCurSpawnId finds the window holding the time since level load and resets the
 * per-item counts when the window changes. It then tries the window's items in order, rolling each
 * against a chance set by how many of that item have dropped and how far the window has run. The
 * first success is counted and returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessDropManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one used.
    /// </summary>
    public static EndlessDropManager Instance;
    public EndLessDropConfig[] dropConfigs;
    public float lowCountPer = 0.1f;    //挑战时间内没达到要求数量的出现掉落物的概率
    public float overTimePer = 0.2f;    //超过一半时间了没达到要求数量的出现掉落物的概率
    public float overCountPer = 0.05f;  //挑战时间内达到要求数量的出现掉落物的概率

    EndLessDropConfig curDropConfig;
    EndLessDropConfig lastDropConfig;
    /// <summary>
    /// Reset each time the window changes.
    /// </summary>
    Dictionary<int, int> getSpawns;     //获得的道具个数格式：Dictionary<dropSpawnId, count>
    float lastEndTime;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Keeps the cached window until its endTime passes, then scans for the first window with
    /// startTime &lt;= now &lt; endTime. Returns null in gaps between windows.
    /// </summary>
    public EndLessDropConfig  GetCurDropConfig()
    {
        float nowTime = Time.timeSinceLevelLoad;
        if (curDropConfig != null && nowTime < curDropConfig.endTime)
        {
            return curDropConfig;
        }
        else
        {
            foreach (var dropCfg in dropConfigs)
            {
                if (nowTime >= dropCfg.startTime && nowTime < dropCfg.endTime)
                {
                    curDropConfig = dropCfg;
                    // Init reparses the item strings each time a window is entered.
                    curDropConfig.Init();
                    return curDropConfig;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 获得一个概率掉落的Spawnid，如果没有则返回-1
    /// </summary>
    /// <returns></returns>
    public int GetCurSpawnId()
    {
        curDropConfig = GetCurDropConfig();
        if (curDropConfig == null) return -1;

        //初始化这次长的已经获得的道具个数记录
        if (curDropConfig != lastDropConfig)
        {
            getSpawns = new Dictionary<int, int>();
            foreach (var rangeCoutItem in curDropConfig.dropItemConfigs)
            {
                // Dictionary.Add throws if two items in a window share a dropSpawnId.
                getSpawns.Add(rangeCoutItem.dropSpawnId, 0);
            }
            lastDropConfig = curDropConfig;
        }

        // Fraction of the window elapsed; e.g. window 60..120 at time 90 gives 0.5.
        float timePer = (Time.timeSinceLevelLoad - curDropConfig.startTime) / (curDropConfig.endTime - curDropConfig.startTime);
        for (int i = 0; i < curDropConfig.dropItemConfigs.Length; i++)
        {
            RangeCountItemConfig config = curDropConfig.dropItemConfigs[i];
            int nowGet = getSpawns[config.dropSpawnId];
            // An item that has dropped maxCount times in this window drops no more.
            if (nowGet >= config.maxCount) continue;
            float per = 0;
            // Below minCount the chance is lowCountPer, raised to overTimePer past halfway; at or
            // above minCount it is overCountPer. With the defaults these are 0.1, 0.2 and 0.05.
            if (nowGet < config.minCount)
            {
                per = lowCountPer;
                if (timePer > 0.5f)
                {
                    per = overTimePer;
                }
            }
            else
            {
                per = overCountPer;
            }

            // Each item gets its own roll, so earlier items are tried first and a call returns at
            // most one id.
            float rand = Random.Range(0f, 1f);
            if (rand < per)
            {
                nowGet++;
                getSpawns[config.dropSpawnId] = nowGet;
                return config.dropSpawnId;
            }
        }
        return -1;
    }
}

[System.Serializable]
public class EndLessDropConfig
{
    public float startTime;
    public float endTime;
    public string[] dropItems;

    public RangeCountItemConfig[] dropItemConfigs;
    /// <summary>
    /// Each entry is parsed as id_min_max; e.g. 12_1_3 gives id 12, min 1, max 3. An entry with a
    /// different number of parts is logged and leaves its slot null.
    /// </summary>
    public void Init()
    {
        dropItemConfigs = new RangeCountItemConfig[dropItems.Length];
        for (int i = 0; i < dropItems.Length; i++)
        {
            string[] itemConfigs = dropItems[i].Split('_');
            if (itemConfigs.Length == 3)
            {
                RangeCountItemConfig itemCfg = new RangeCountItemConfig();
                itemCfg.dropSpawnId = int.Parse(itemConfigs[0]);
                itemCfg.minCount = int.Parse(itemConfigs[1]);
                itemCfg.maxCount = int.Parse(itemConfigs[2]);
                dropItemConfigs[i] = itemCfg;
            }
            else
            {
                Debug.Log("开始时间为" + startTime + "的配表有问题");
            }
        }
    }
}

/// <summary>
/// Plain data filled by EndLessDropConfig.Init.
/// </summary>
public class RangeCountItemConfig
{
    public int dropSpawnId;
    public int minCount;
    public int maxCount;
}
