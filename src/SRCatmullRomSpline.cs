using UnityEngine;

/// <summary>
/// A Catmull-Rom spline through points in their parent's space, measured by length: the coin
/// groups' Hermite curve (SpawnSplineInterpolator) one time unit per span, sampled Steps times a
/// span to find its length. Rotations face along the curve.
/// </summary>
public class SRCatmullRomSpline : ISRSpline
{
    private const int Steps = 20;
    private SpawnSplineInterpolator interpolator = new SpawnSplineInterpolator();
    /// <summary>
    /// Length of the curve from its start to each sample.
    /// </summary>
    private float[] lengths;

    public void UpdatePoints(Transform[] points)
    {
        interpolator.Reset();
        for (int i = 0; i < points.Length; i++)
            interpolator.AddPoint(points[i].localPosition, points[i].localRotation, i, new Vector2(0, 1));
        interpolator.StartInterpolation(false, SpawnWrapMode.ONCE);

        lengths = new float[(points.Length - 1) * Steps + 1];
        Vector3 prev = points[0].localPosition;
        for (int k = 1; k < lengths.Length; k++)
        {
            Vector3 pos = interpolator.GetHermiteAtTime(k / (float)Steps);
            lengths[k] = lengths[k - 1] + (pos - prev).magnitude;
            prev = pos;
        }
    }

    public float TotalLength()
    {
        return lengths[lengths.Length - 1];
    }

    public void GetPointAtDistance(float distance, out Vector3 position, out Quaternion rotation)
    {
        int k = 1;
        while (k < lengths.Length - 1 && lengths[k] < distance)
            k++;
        float time = (k - 1 + Mathf.InverseLerp(lengths[k - 1], lengths[k], distance)) / Steps;
        position = interpolator.GetHermiteAtTime(time);
        rotation = interpolator.GetQuaternionAtTime(time);
    }
}
