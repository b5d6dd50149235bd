// Stand-in for NGUI's NGUITools (NGUI is not served): only SetLayer, which the game calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Sets the layer of go and of all its children.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
            SetLayer(t.GetChild(i).gameObject, layer);
    }
}
