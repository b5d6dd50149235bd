using UnityEngine;

/// <summary>
/// 曲线移动: the moving part runs once along its points at speed, on the coin groups' curve
/// (SpawnSplineInterpolator) timed by the length between the points.
/// </summary>
[System.Serializable]
public class SplineObstacleAttribute
{
    public bool drawGizmos = true;
    public bool needActive = false;
    public float ActiveDistance = 0;
    public float speed = 5f;
    /// <summary>
    /// The path, local to the obstacle.
    /// </summary>
    public Vector3[] points = new Vector3[0];

    private Transform self;
    private Transform movableTrans;
    private SpawnSplineInterpolator interpolator;
    private float distance;

    public void Init(Transform self, Transform movableTrans)
    {
        this.self = self;
        this.movableTrans = movableTrans;
        SetupSpline();
    }

    public void Reset()
    {
        distance = 0;
    }

    public void Update()
    {
        distance += speed * Time.deltaTime;
        movableTrans.position = self.TransformPoint(interpolator.GetHermiteAtTime(distance));
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.splinePoints = (Vector3[])points.Clone();
    }

    /// <summary>
    /// The path saved for this placement, on the obstacle trans (a pooled obstacle may have run
    /// another).
    /// </summary>
    public void Deserialize(ObstacleComponentFieldInfo info, Transform trans)
    {
        points = (Vector3[])info.splinePoints.Clone();
        self = trans;
        SetupSpline();
    }

    public void DrawGizmos(Transform trans)
    {
        if (!drawGizmos)
            return;
        Gizmos.color = Color.yellow;
        for (int i = 1; i < points.Length; i++)
            Gizmos.DrawLine(trans.TransformPoint(points[i - 1]), trans.TransformPoint(points[i]));
    }

    /// <summary>
    /// Each point's time is the path length up to it, so the time run is speed * seconds.
    /// </summary>
    private void SetupSpline()
    {
        interpolator = new SpawnSplineInterpolator();
        float length = 0;
        for (int i = 0; i < points.Length; i++)
        {
            if (i > 0)
                length += Vector3.Distance(points[i - 1], points[i]);
            interpolator.AddPoint(points[i], Quaternion.identity, length, new Vector2(0, 1));
        }
        interpolator.StartInterpolation(false, SpawnWrapMode.ONCE);
    }
}
