/*
 * Holds the drop table and the shared rmbNumInScene counter as a singleton that survives scene
 * loads. Awake loads the config list and groups it by MonsterId, and a reload notice for the same
 * file regroups it. GetDropItemConfig then makes a weighted random pick among entries whose
 * AfterLoopTimes is at most the current loop count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterDropManager : MonoBehaviour {

    public static MonsterDropManager instance;

    [HideInInspector]
    public List<MonsterDropItemConfig> MonsterDropItemConfigList;

    [HideInInspector]
    public string ItemTexturePath = "/DaLuanDouItem/";

    public GameObject DropItemShowPrefab;

    private Dictionary<int, List<MonsterDropItemConfig>> monsterDropCfgDict;

    /// <summary>
    /// Sum of item 1502 amounts on monsters now showing them; MonsterControl adds on show and
    /// subtracts on recycle.
    /// </summary>
    [HideInInspector]
    public int rmbNumInScene = 0;

    
    private bool firstShow;

    [HideInInspector]
    //是否需要显示怪物播放声音,恢复表后，第一次显示，和每三次显示一次
    public bool needShowHuaFeiMonsterHintSound
    {
        // The first read after Awake returns true; later reads roll an int from 0 to 99 and return
        // true under 33, so 33 times in 100.
        get
        {
            if (firstShow)
            {
                firstShow = false;
                return true;
            }
            else
            {
                float rate = Random.Range(0, 100);
                if (rate < 33)
                    return true;
                else
                    return false;
            }
        }
    }
	void Awake () {
        instance = this;
        ReadMonsterDropConfigFile();
        DontDestroyOnLoad(this.gameObject);
        rmbNumInScene = 0;

        firstShow = true;
	}

    void Start() {
        
    }

    /// <summary>
    /// 创建怪物掉落配置文件
    /// </summary>
    [ContextMenu("创建怪物掉落配置文件")]
    public void CreateMonsterDropConfigFile()
    {
        // Writes a one-entry list of default values as a template file.
        MonsterDropItemConfigList = new List<MonsterDropItemConfig>();
        MonsterDropItemConfig config = new MonsterDropItemConfig();
        MonsterDropItemConfigList.Add(config);

        FileUtil.writeConfigToFile<List<MonsterDropItemConfig>>("MonsterDropItemConfigList", MonsterDropItemConfigList, false);
    }

    private void ReadMonsterDropConfigFile()
    {
        // OnCfgUpdateResult reruns this method when the loader reports this file name, and the
        // grouping below starts from a fresh dictionary each time.
        FileUtil.loadConfig("MonsterDropItemConfigList", ref MonsterDropItemConfigList, OnCfgUpdateResult, false);

        monsterDropCfgDict = new Dictionary<int, List<MonsterDropItemConfig>>();

        for (int i = 0; i < MonsterDropItemConfigList.Count; i++)
        {
            if (monsterDropCfgDict.ContainsKey(MonsterDropItemConfigList[i].MonsterId))
            {
                monsterDropCfgDict[MonsterDropItemConfigList[i].MonsterId].Add(MonsterDropItemConfigList[i]);
            }
            else
            {
                List<MonsterDropItemConfig> configList = new List<MonsterDropItemConfig>();
                configList.Add(MonsterDropItemConfigList[i]);
                monsterDropCfgDict.Add(MonsterDropItemConfigList[i].MonsterId, configList);
            }
        }
    }

    private void OnCfgUpdateResult(string param)
    {
        if (param == "MonsterDropItemConfigList")
            ReadMonsterDropConfigFile();
    }

    /// <summary>
    /// Weighted pick among entries with AfterLoopTimes not above looptimes. Weights 1 and 3 give a
    /// total of 4 and a roll from 0 to 4: under 1 picks the first, otherwise the second. Returns
    /// null when no entry is eligible or all weights are zero; a monsterid absent from the table
    /// throws from the dictionary.
    /// </summary>
    public MonsterDropItemConfig GetDropItemConfig(int monsterid, int looptimes)
    {
        int totalWeight = 0;

        for (int i = 0; i < monsterDropCfgDict[monsterid].Count; i++)
        {
            if (monsterDropCfgDict[monsterid][i].AfterLoopTimes > looptimes)
                continue;
            totalWeight += monsterDropCfgDict[monsterid][i].DropWeight;
        }

        if (totalWeight == 0)
            return null;

        // The second pass walks the same eligible entries in list order, adding weights until the
        // running total passes the roll.
        float randRate = Random.Range(0f, totalWeight);

        totalWeight = 0;

        for (int i = 0; i < monsterDropCfgDict[monsterid].Count; i++)
        {
            if (monsterDropCfgDict[monsterid][i].AfterLoopTimes > looptimes)
                continue;

            totalWeight += monsterDropCfgDict[monsterid][i].DropWeight;
            if (randRate < totalWeight &&
                monsterDropCfgDict[monsterid][i].AfterLoopTimes <= looptimes)
                return monsterDropCfgDict[monsterid][i];
        }

        return null;
    }
}
