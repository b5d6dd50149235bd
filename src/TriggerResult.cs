/// <summary>
/// Trigger outcomes; 无 is value 0, the default of an unset field.
/// </summary>
public enum TriggerResult
{
    无,
    加速攻击,
    碰撞击飞,
    加速推送
}
