/// <summary>
/// Makes splines by type.
/// </summary>
public class SRSplineFactory
{
    private static SRSplineFactory instance;
    public static SRSplineFactory Instance
    {
        get
        {
            if (instance == null)
                instance = new SRSplineFactory();
            return instance;
        }
    }

    /// <summary>
    /// A new spline of the type; CatmullRom is the one there is.
    /// </summary>
    public ISRSpline GetInstance(SRSplineType type)
    {
        return new SRCatmullRomSpline();
    }
}
