using UnityEngine;

/// <summary>
/// Saved game values, kept in PlayerPrefs under the G_DataType name.
/// </summary>
public static class GameDataManager
{
    public static int getVali(G_DataType type, bool isEncode = false)
    {
        return PlayerPrefs.GetInt(type.ToString(), 0);
    }

    public static void setVal(G_DataType type, int value)
    {
        PlayerPrefs.SetInt(type.ToString(), value);
    }

    public static void addVal(G_DataType type, int value)
    {
        setVal(type, getVali(type) + value);
    }

    public static int getCurrentRoleIndex()
    {
        return PlayerPrefs.GetInt("RoleIndex", 0);
    }

    /// <summary>
    /// -1 when the player owns no pet.
    /// </summary>
    public static int getCurrentPetIndex()
    {
        return PlayerPrefs.GetInt("PetIndex", -1);
    }
}
