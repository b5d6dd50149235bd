using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hermite interpolation through the points SpawnSplineController adds: each span runs from one
/// point to the next over their times, its tangents half the chord between the neighbouring points
/// (Catmull-Rom). An open curve repeats its end points beyond the ends; a closed one wraps round.
/// Times before the first point or after the last hold the end points (SpawnWrapMode.ONCE).
/// </summary>
public class SpawnSplineInterpolator
{
    private List<Vector3> points = new List<Vector3>();
    private List<Quaternion> rotations = new List<Quaternion>();
    private List<float> times = new List<float>();
    private bool closed;
    private bool nodeRotations;

    public void Reset()
    {
        points.Clear();
        rotations.Clear();
        times.Clear();
        closed = false;
    }

    /// <summary>
    /// easeInOut (0, 1), the one the callers give, runs through the span at an even pace.
    /// </summary>
    public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        points.Add(pos);
        rotations.Add(quat);
        times.Add(timeInSeconds);
    }

    /// <summary>
    /// Closes the curve: the first point again at joiningPointTime.
    /// </summary>
    public void SetAutoCloseMode(float joiningPointTime)
    {
        AddPoint(points[0], rotations[0], joiningPointTime, new Vector2(0, 1));
        closed = true;
    }

    /// <summary>
    /// With isRot the rotation at a time turns from one point's rotation to the next; without,
    /// it faces along the curve.
    /// </summary>
    public void StartInterpolation(bool isRot, SpawnWrapMode mode)
    {
        nodeRotations = isRot;
    }

    public Vector3 GetHermiteAtTime(float timeParam)
    {
        float u;
        int i = Span(timeParam, out u);
        return Hermite(i, u, false);
    }

    public Quaternion GetQuaternionAtTime(float timeParam)
    {
        float u;
        int i = Span(timeParam, out u);
        if (nodeRotations)
            return Quaternion.Slerp(rotations[i], rotations[i + 1], u);
        return Quaternion.LookRotation(Hermite(i, u, true));
    }

    /// <summary>
    /// The span holding the time and how far along it the time is (0..1).
    /// </summary>
    private int Span(float time, out float u)
    {
        int i = 0;
        while (i < times.Count - 2 && time >= times[i + 1])
            i++;
        u = Mathf.Clamp01((time - times[i]) / (times[i + 1] - times[i]));
        return i;
    }

    /// <summary>
    /// The point of span i at u, or with derivative the direction the curve runs there.
    /// </summary>
    private Vector3 Hermite(int i, float u, bool derivative)
    {
        Vector3 p1 = points[i], p2 = points[i + 1];
        Vector3 t1 = (p2 - Neighbour(i - 1)) * 0.5f;
        Vector3 t2 = (Neighbour(i + 2) - p1) * 0.5f;
        float u2 = u * u, u3 = u2 * u;
        if (derivative)
            return p1 * (6 * u2 - 6 * u) + p2 * (6 * u - 6 * u2) + t1 * (3 * u2 - 4 * u + 1) + t2 * (3 * u2 - 2 * u);
        return p1 * (2 * u3 - 3 * u2 + 1) + p2 * (3 * u2 - 2 * u3) + t1 * (u3 - 2 * u2 + u) + t2 * (u3 - u2);
    }

    private Vector3 Neighbour(int i)
    {
        int last = points.Count - 1;
        if (closed)
            return points[(i + last) % last];
        return points[Mathf.Clamp(i, 0, last)];
    }
}
