using UnityEngine;

/// <summary>
/// An item of the item table; the count the player holds and its level are saved game data.
/// </summary>
[System.Serializable]
public class Item
{
    public int id;
    public string name = "";
    /// <summary>
    /// For a skill item, the SkillManager method that runs the skill.
    /// </summary>
    public string commond = "";
    /// <summary>
    /// The player's level of the item, saved as the count is; 1 when none is saved.
    /// </summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("ItemLevel" + id, 1); }
        set { PlayerPrefs.SetInt("ItemLevel" + id, value); }
    }

    public int Count
    {
        get { return PlayerPrefs.GetInt("Item" + id, 0); }
        set { PlayerPrefs.SetInt("Item" + id, value); }
    }
}
