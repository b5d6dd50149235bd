/// <summary>
/// Spline kinds for SRSplineFactory.GetInstance, which builds a Catmull-Rom spline for any value.
/// </summary>
public enum SRSplineType
{
    CatmullRom
}
