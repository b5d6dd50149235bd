/// <summary>
/// One level of the level table: its goal, targets, stars and time limit.
/// </summary>
[System.Serializable]
public class ModelLevelMessage
{
    public int levelID;
    public int levelType;
    public int[] targetIds;
    public float finishNumber;
    public float[] starCondition;
    public float limitTime;

    public int[] GetTargetIdArry()
    {
        return targetIds;
    }

    public float getFinishGameNumber()
    {
        return finishNumber;
    }

    public float[] getStarCondition()
    {
        return starCondition;
    }

    public float getLimitTime()
    {
        return limitTime;
    }
}
