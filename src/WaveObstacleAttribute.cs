using UnityEngine;

/// <summary>
/// 原地漂浮: floats in place, up and down by amplitude round its start.
/// </summary>
[System.Serializable]
public class WaveObstacleAttribute
{
    public float amplitude = 0.5f;
    /// <summary>
    /// Radians a second.
    /// </summary>
    public float speed = 3f;

    private Transform movableTrans;
    private float time;

    public void Init(Transform self, Transform movableTrans)
    {
        this.movableTrans = movableTrans;
    }

    public void Reset()
    {
        time = 0;
    }

    public void Update()
    {
        time += Time.deltaTime;
        movableTrans.localPosition = Vector3.up * (amplitude * Mathf.Sin(time * speed));
    }
}
