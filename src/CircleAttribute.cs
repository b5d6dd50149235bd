using UnityEngine;

/// <summary>
/// 圆形移动: round a centre, starting from the obstacle's origin.
/// </summary>
[System.Serializable]
public class CircleAttribute
{
    /// <summary>
    /// Local to the obstacle; its distance from the origin is the radius.
    /// </summary>
    public Vector3 center = new Vector3(2, 0, 0);
    /// <summary>
    /// Degrees a second round the up axis.
    /// </summary>
    public float speed = 90f;

    private Transform movableTrans;
    private float angle;

    public void Init(Transform self, Transform movableTrans)
    {
        this.movableTrans = movableTrans;
    }

    public void Reset()
    {
        angle = 0;
    }

    public void Update()
    {
        angle += speed * Time.deltaTime;
        movableTrans.localPosition = center + Quaternion.AngleAxis(angle, Vector3.up) * -center;
    }

    public void DrawGizmos(Transform trans)
    {
    }
}
