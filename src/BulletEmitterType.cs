/// <summary>
/// Bullet emitter kinds, numbered from 单粒子弹 as 0 to 水平旋转弹幕 as 3.
/// </summary>
public enum BulletEmitterType
{
    单粒子弹,
    激光,
    自由方向弹幕,
    水平旋转弹幕
}
