using UnityEngine;

/// <summary>
/// An item of the item table; the count the player holds is saved game data.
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
    public int Level = 1;

    public int Count
    {
        get { return PlayerPrefs.GetInt("Item" + id, 0); }
        set { PlayerPrefs.SetInt("Item" + id, value); }
    }
}
