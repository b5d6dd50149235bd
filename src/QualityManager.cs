/// <summary>
/// Device quality setting; low quality loads fewer spare roads and coins.
/// </summary>
public static class QualityManager
{
    public static bool isLow = false;
}
