using UnityEngine;

/// <summary>
/// Hermite interpolation through the points SpawnSplineController adds.
/// </summary>
public class SpawnSplineInterpolator
{
    public void Reset()
    {
        throw new System.NotImplementedException();
    }

    public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        throw new System.NotImplementedException();
    }

    public void SetAutoCloseMode(float joiningPointTime)
    {
        throw new System.NotImplementedException();
    }

    public void StartInterpolation(bool rotations, SpawnWrapMode mode)
    {
        throw new System.NotImplementedException();
    }

    public Vector3 GetHermiteAtTime(float timeParam)
    {
        throw new System.NotImplementedException();
    }

    public Quaternion GetQuaternionAtTime(float timeParam)
    {
        throw new System.NotImplementedException();
    }
}
