/// <summary>
/// How a monster moves while it idles.
/// </summary>
public class MonsterIdleMoveComponent : ObstacleMoveComponent
{
}
