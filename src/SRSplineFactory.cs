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

    public ISRSpline GetInstance(SRSplineType type)
    {
        throw new System.NotImplementedException();
    }
}
