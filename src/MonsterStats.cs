/// <summary>
/// Eight monster states, valued 0 to 7 in declaration order.
/// </summary>
public enum MonsterStats
{
    无,
    出场,
    待机,
    追踪目标,
    攻击,
    受伤,
    死亡,
    回收资源
}
