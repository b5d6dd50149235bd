using UnityEngine;

/// <summary>
/// A spline through a road's points over Duration, sampled by Ground.CreateSplineNode; it runs on
/// the same curve as the coin groups (SpawnSplineController).
/// </summary>
public class SplineController : MonoBehaviour
{
    public Transform[] points;
    public float Duration = 10;

    private SpawnSplineController spline = new SpawnSplineController();

    /// <summary>
    /// Lays the curve through the points as they stand; with autoClose it joins back to the first.
    /// </summary>
    public void Setup(bool isRot, bool autoClose)
    {
        spline.Duration = Duration;
        spline.AutoClose = autoClose;
        spline.SetupSplineController(points);
        spline.Setup(isRot, new SpawnSplineInterpolator());
    }

    public Vector3 getPointAtTime(float time)
    {
        return spline.getPointAtTime(time);
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        return spline.GetQuaternionAtTime(time);
    }
}
