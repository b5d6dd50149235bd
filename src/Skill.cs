/*
 * Skill settings loaded from configuration. The item is fetched lazily by itemID and cached, and
 * per-level bonuses are read from comma-separated strings.
 */
using UnityEngine;

[System.Serializable]
public class Skill
{
    private Item skillItem;
    public Item SkillItem
    {
        get 
        {
            if (skillItem == null)
            {
                skillItem = ItemManager.instance.GetItem(itemID);
            }
            return skillItem;
        }
    }

    public int skillID = 1;
    public string name
    {
        get 
        {
            return SkillItem.name;
        }
    }
    public int itemID = 1;
    public int durationType = 1;
    public float duration = 10;
    public float cdTime = 10;
    public string durationLvlAdd = "2,3,5,6";
    public string cdTimeLvlAdd = "-2,-3,-5,-6";

    public float Duration
    {
        get
        {
            //获取Item执行加成
            int level = SkillItem.Level;
            // Level is 1-based and picks one entry. With duration 10, level 2 reads "3" and gives
            // 13, while an entry like "20%" would give 10 * 1.2 = 12.
            string levelAdd = durationLvlAdd.Split(',')[level - 1];
            if (levelAdd.IndexOf("%") > 0)
            {
                return duration * (1 + float.Parse(levelAdd.Substring(0, levelAdd.IndexOf("%"))) * 0.01f);
            }
            else
                return duration + float.Parse(levelAdd);//持续时间加成
        }
    }

    public float GetCDTime(int level)
    {
        try
        {
            // With cdTime 10 and the default list, level 1 reads "-2" and gives 8.
            string levelAdd = cdTimeLvlAdd.Split(',')[level - 1];
            if (levelAdd.IndexOf("%") > 0)
            {
                return cdTime * (1 + float.Parse(levelAdd.Substring(0, levelAdd.IndexOf("%"))) * 0.01f);
            }
            else
                return cdTime + float.Parse(levelAdd);
        }
        catch (System.Exception ex)
        {
            // A level outside the list or an entry that cannot be parsed ends up here and returns
            // 0.
            Debug.LogWarning(ex.Message);
            return 0;
        }
    }
}
