/// <summary>
/// Six mover kinds; MoveComponentFieldInfo saves one beside each attribute copy.
/// </summary>
public enum ObstacleMoveType
{
    不移动,
    两点移动,
    原地漂浮,
    曲线移动,
    向目标移动,
    圆形移动
}
