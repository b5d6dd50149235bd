using UnityEngine;

/// <summary>
/// A spline through points, measured by length.
/// </summary>
public interface ISRSpline
{
    void UpdatePoints(Transform[] points);
    float TotalLength();
    void GetPointAtDistance(float distance, out Vector3 position, out Quaternion rotation);
}
