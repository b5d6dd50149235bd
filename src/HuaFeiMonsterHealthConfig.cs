/// <summary>
/// Health of a monster that carries item 1502, by the count of that item held.
/// </summary>
[System.Serializable]
public class HuaFeiMonsterHealthConfig
{
    public float health;
}
