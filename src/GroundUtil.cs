/*
 * Static geometry helpers for the road code: horizontal point-in-quad tests, debug outlines of the
 * same quads and a line/plane intersection. Each quad is built from two end positions widened by w
 * on each side, along a horizontal perpendicular or a transform's right axis, and is tested by
 * comparing areas.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Runtime;

class GroundUtil
{
    /// <summary>
    /// 判断一个点是否在四边形内
    /// A B C 组成四边形，P点是需要判断的点
    /// </summary>
    public static bool IsPointInQuad(Vector3 P, Vector3 A, Vector3 B, Vector3 C, float w)
    {
        // Flattening all points to P's height makes the test horizontal; w is a half-width, so the
        // strip is 2w wide.
        C.y = B.y = A.y = P.y;
        //构造矩形
        var ab = B - A;
        // Crossing with up gives the horizontal direction perpendicular to A→B, used to widen the
        // quad at A; the widening at B uses the B→C direction.
        var dirAB = Vector3.Cross(ab, Vector3.up).normalized;
        var apt = A + dirAB * w; //A+
        var amt = A - dirAB * w; //A-

        var bc = C - B;
        var dirBC = Vector3.Cross(bc, Vector3.up).normalized;
        var cpt = B + dirBC * w; //C+
        var cmt = B - dirBC * w; //C-


        return IsPointInRect(P, apt, amt, cpt, cmt);
    }

    /// <summary>
    /// 判断一点是否在两个Transform组成的四边形内
    /// 点P是玩家的位置
    /// </summary>
    public static bool IsPointInQuad(Vector3 P, Transform ATR, Vector3 B, float w)
    {
        Vector3 A = ATR.position;
        // At the A end the transform's right axis sets the widening; at the B end it is the
        // perpendicular of A→B.
        Vector3 aDir = -ATR.right;
        A.y = B.y = P.y;
        var apt = A + aDir * w;
        var amt = A - aDir * w;

        var bc = B - A;
        var dirBC = Vector3.Cross(bc, Vector3.up).normalized;
        var cpt = B + dirBC * w; //C+
        var cmt = B - dirBC * w; //C-
        return IsPointInRect(P, apt, amt, cpt, cmt);
    }

    public static bool IsPointInQuad(Vector3 P, Vector3 A, Transform BTR, float w)
    {
        Vector3 B = BTR.position;
        Vector3 Dir = -BTR.right;
        A.y = B.y = P.y;
        var bc = B - A;
        var dirBC = Vector3.Cross(bc, Vector3.up).normalized;
        var apt = A + dirBC * w; //A+
        var amt = A - dirBC * w; //A-

        var cpt = B + Dir * w; //C+
        var cmt = B - Dir * w; //C-

        return IsPointInRect(P, apt, amt, cpt, cmt);
    }

    public static bool IsPointInQuad(Vector3 P, Transform ATR, Transform BTR, float w)
    {
        var A = ATR.position;
        var B = BTR.position;

        A.y = B.y = P.y;

        // Both ends are widened along their own transforms' right axes, so the quad follows each
        // end's heading.
        var apt = A - ATR.right * w;
        var amt = A + ATR.right * w;

        var cpt = B - BTR.right * w;
        var cmt = B + BTR.right * w;

        return IsPointInRect(P, apt, amt, cpt, cmt);
    }

    /// <summary>
    /// 绘制四边形
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="C"></param>
    /// <param name="w"></param>
    public static void DrawQuad( Vector3 A,  Vector3 B, Vector3 C,float w  )
    {
        var ab = B - A;
        var dirAB = Vector3.Cross(ab, Vector3.up).normalized;
        var apt = A + dirAB * w; //A+
        var amt = A - dirAB * w; //A-

        var bc = C - B;
        var dirBC = Vector3.Cross(bc, Vector3.up).normalized;
        var cpt = B + dirBC * w; //C+
        var cmt = B - dirBC * w; //C-


        Debug.DrawLine(apt, amt, Color.magenta);
        Debug.DrawLine(amt, cmt, Color.magenta);
        Debug.DrawLine(cmt, cpt, Color.magenta);
        Debug.DrawLine(cpt, apt, Color.magenta);

    }

    public static void DrawQuad(Transform ATR, Transform BTR, float w,Color color)
    {
        var A = ATR.position;
        var B = BTR.position;

        var apt = A - ATR.right * w;
        var amt = A + ATR.right * w;

        var cpt = B - BTR.right * w;
        var cmt = B + BTR.right * w;

        // Corner order apt, amt, cmt, cpt traces the outline without crossing.
        DrawQuad(apt, amt, cmt, cpt,color);

    }

    public static void DrawQuad(Vector3 A, Transform Btr, float w)
    {
        var B = Btr.position;
        var Dir = -Btr.right;

        var bc = B - A;
        var dirBC = Vector3.Cross(bc, Vector3.up).normalized;
        var apt = A + dirBC * w; //A+
        var amt = A - dirBC * w; //A-

        var cpt = B + Dir * w; //C+
        var cmt = B - Dir * w; //C-
        Debug.DrawLine(apt, amt, Color.magenta);
        Debug.DrawLine(amt, cmt, Color.magenta);
        Debug.DrawLine(cmt, cpt, Color.magenta);
        Debug.DrawLine(cpt, apt, Color.magenta);

    }

    public static void DrawQuad(Transform Atr, Vector3 B, float w)
    {
        var A = Atr.position;
        var aDir = -Atr.right;

        var apt = A + aDir * w;
        var amt = A - aDir * w;

        var bc = B - A;
        var dirBC = Vector3.Cross(bc, Vector3.up).normalized;
        var cpt = B + dirBC * w; //C+
        var cmt = B - dirBC * w; //C-
        DrawQuad(apt, amt, cmt, cpt, Color.magenta);
    }

    public static void DrawQuad(Vector3 pos, Quaternion rot, float width, Color color)
    {
        var halfWidth = width * 0.5f;
        var up = rot * Vector3.up;       
        var right = rot * Vector3.right;
         
        // Corners of a square of side width in the plane of rot's right and up axes, centred on
        // pos. Here width is the full size, unlike w elsewhere.
        var A = pos - (right - up )*halfWidth;
        var B = pos + (right + up )*halfWidth;
        var C = pos - (right + up )*halfWidth;
        var D = pos + (right - up ) * halfWidth;
        DrawQuad(A, B, D, C, color);
    }

    static public  void DrawQuad(Vector3 A, Vector3 B, Vector3 C, Vector3 D,Color color)
    {
        Debug.DrawLine(A, B,color);
        Debug.DrawLine(B, C ,color);
        Debug.DrawLine(C, D ,color);
        Debug.DrawLine(D, A, color);
    }

    static bool IsPointInRect(Vector3 P, Vector3 A, Vector3 B, Vector3 C, Vector3 D)
    {
        // Area of the quad split along diagonal B–C, with corners ordered so its edges are A–B,
        // B–D, D–C and C–A. P is inside when the four triangles from P to those edges sum to the
        // same area. Example: a 2 by 2 square has S = 4, and its centre gives four triangles of 1
        // each.
        var S = TriangleArea(A, B, C) + TriangleArea(B, C, D);
        var Ss = TriangleArea(A, P, C) + TriangleArea(A, P, B) + TriangleArea(B, P, D) + TriangleArea(C, P, D);
        // The tolerance is an absolute 1 square unit, so points just outside an edge can still
        // count as inside.
        if (Mathf.Abs(Ss - S) < 1) //S和S1相等，P点一定在四边形上
        {
            return true;
        }
        return false;
    }

    static float TriangleArea(Vector3 A, Vector3 B, Vector3 C)
    {
        var AB = (A - B).magnitude;
        var BC = (B - C).magnitude;
        var CA = (C - A).magnitude;
        var S = (AB + BC + CA) * 0.5f;
        return Mathf.Sqrt(S * (S - AB) * (S - BC) * (S - CA)); //海伦公式
    }

    public static Vector3 CalPlaneLineIntersectPoint(Vector3 VP,Vector3 N, Vector3 VL, Vector3 M)
    {
        Vector3 v;
        float vp1, n1, n2, n3, v1, v2, v3, m1, m2, m3, t;
        v1 = VP.x;
        v2 = VP.y;
        v3 = VP.z;
        n1 = N.x;
        n2 = N.y;
        n3 = N.z;
        v.x = VL.x;
        v.y = VL.y;
        v.z = VL.z;
        m1 = M.x;
        m2 = M.y;
        m3 = M.z;
        // VP acts as the plane normal, N as a point on the plane, VL as the line direction and M
        // as a point on the line. The code computes t = ((N - M)·VP) / (VP·VL) and returns M +
        // VL·t.
        vp1 = Vector3.Dot(VP,VL);
        // A line parallel to the plane (VL perpendicular to VP) returns Vector3.zero.
        if (vp1 == 0)
            return Vector3.zero; 
        else
        {
            t = ((n1 - m1) * v1 + (n2 - m2) * v2 + (n3 - m3) * v3) / vp1;
            return new Vector3(m1 + v.x * t, m2 + v.y * t, m3 + v.z * t);
        }
    }
}
