/*
 * Turns an ordered array of transforms into a timed curve by feeding them to a
 * SpawnSplineInterpolator, then answers position and rotation queries by time or by fraction of
 * Duration. SetupSplineController stores the nodes, and Setup pushes them into the interpolator
 * and starts it. Only after Setup do the query and gizmo methods have an interpolator to use.
 */
using UnityEngine;

/// <summary>
/// 样条线控制
/// </summary>
public class SpawnSplineController
{
    public GameObject SplineRoot;

    /// <summary>
    /// Total time spanned by the nodes. Queries by fraction are multiplied by this value.
    /// </summary>
    public float Duration = 10;
    public SpawnOrientationMode OrientationMode = SpawnOrientationMode.NODE;
    public SpawnWrapMode WrapMode = SpawnWrapMode.ONCE;
    public bool AutoStart = true;
    public bool AutoClose = false;
    public bool HideOnExecute = true;


    /// <summary>
    /// 用于Gizmos绘制样条线
    /// </summary>
    [HideInInspector]
    public bool drawGizmos = false;

    private SpawnSplineInterpolator mSplineInterp;
    public Transform[] mTransforms;

    /// <summary>
    /// 启动样条线计算
    /// </summary>
    /// <param name="_isRot">是否计算朝向</param>
    /// <param name="splineInterpolator">样条线对象</param>
    public void Setup(bool _isRot, SpawnSplineInterpolator splineInterpolator)
    {
        mSplineInterp = splineInterpolator;
        // mTransforms must already hold the nodes. The interpolator is reset and refilled on every
        // call.
        SetupSplineInterpolator(mSplineInterp, mTransforms);
        mSplineInterp.StartInterpolation(_isRot, WrapMode);
        drawGizmos = true;
    }

    public void SetupSplineController(Transform[] tans)
    {
        mTransforms = tans;
    }

    /// <summary>
    /// 清除样条线控制点
    /// </summary>
    public void Clear()
    {
        mTransforms = null;
    }

    public void OnDrawGizmos()
    {
        // Nothing is drawn when there are fewer than two nodes or when any node has been
        // destroyed.
        if (!drawGizmos || mTransforms == null || mTransforms.Length < 2) return;

        for (int i = 0; i < mTransforms.Length; i++)
        {
            if (mTransforms[i] == null)
            {
                return;
            }
        }

        Vector3 p_prev = mTransforms[0].position;

        float t_check = 0;

        // Iterate through the supplied duration.
        while (t_check < Duration)
        {
            // Steps of 0.01 give about 1000 yellow segments for the default Duration of 10,
            // starting from the first node.
            t_check += 0.01f;

            Vector3 nowPos = mSplineInterp.GetHermiteAtTime(t_check);

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(p_prev, nowPos);

            p_prev = nowPos;
        }
    }

    private void SetupSplineInterpolator(SpawnSplineInterpolator interp, Transform[] trans)
    {
        interp.Reset();
        // With 5 nodes and Duration 10, nodes sit 2.5 apart at times 0 to 10. With AutoClose the
        // spacing is 10 / 5 = 2, which leaves room for a closing span back to the first node.
        float nodeDuration = AutoClose ? Duration / trans.Length : Duration / (trans.Length - 1);

        // Iterate through the supplied nodes.
        int i = 0;
        for (; i < trans.Length; i++)
        {
            if (OrientationMode == SpawnOrientationMode.NODE)
            {
                interp.AddPoint(trans[i].position, trans[i].rotation, nodeDuration * i, new Vector2(0, 1));
            }
            else if (OrientationMode == SpawnOrientationMode.TANGENT)
            {
                Quaternion tangent;
                // In tangent mode each node faces the next one. The last node faces the first only
                // when closed, and otherwise keeps its own rotation.
                if (i != trans.Length - 1)
                    tangent = Quaternion.LookRotation(trans[i + 1].position - trans[i].position, trans[i].up);
                else if (AutoClose)
                    tangent = Quaternion.LookRotation(trans[0].position - trans[i].position, trans[i].up);
                else
                    tangent = trans[i].rotation;

                interp.AddPoint(trans[i].position, tangent, nodeDuration * i, new Vector2(0, 1));
            }
        }
        // After the loop, i equals the node count, so the closing span ends at nodeDuration times
        // that count, which equals Duration.
        if (AutoClose)
            interp.SetAutoCloseMode(nodeDuration * i);
    }

    /// <summary>
    /// 百分比坐标
    /// </summary>
    /// <param name="percent"></param>
    /// <returns></returns>
    public Vector3 getPoint(float percent)
    {
        // A percent of 0.5 with Duration 10 samples time 5.
        return mSplineInterp.GetHermiteAtTime(percent * Duration);
    }

    /// <summary>
    /// 时间对应的坐标
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public Vector3 getPointAtTime(float time)
    {
        return mSplineInterp.GetHermiteAtTime(time);
    }

    /// <summary>
    /// 百分比朝向
    /// </summary>
    /// <param name="percent"></param>
    /// <returns></returns>
    public Quaternion getQuaternion(float percent)
    {
        return mSplineInterp.GetQuaternionAtTime(percent * Duration);
    }

    /// <summary>
    /// 时间对应的朝向
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public Quaternion GetQuaternionAtTime(float time)
    {
        return mSplineInterp.GetQuaternionAtTime(time);
    }


}
