/// <summary>
/// A behaviour of an emitter config; BulletEmitterConfig.Init returns none.
/// </summary>
public class BulletEmitterConfigBehavior
{
}
