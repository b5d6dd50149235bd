using UnityEngine;

/// <summary>
/// A spline through a road's points, sampled by Ground.CreateSplineNode.
/// </summary>
public class SplineController : MonoBehaviour
{
    public Transform[] points;

    public float Duration
    {
        get { throw new System.NotImplementedException(); }
    }

    public void Setup(bool rotations, bool autoClose)
    {
        throw new System.NotImplementedException();
    }

    public Vector3 getPointAtTime(float time)
    {
        throw new System.NotImplementedException();
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        throw new System.NotImplementedException();
    }
}
