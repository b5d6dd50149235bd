using UnityEngine;

/// <summary>
/// A cutscene that calls back when it ends.
/// </summary>
public class LevelCGCtrl : MonoBehaviour
{
    public delegate void OnLevelCGEnd();

    /// <summary>
    /// How long the cutscene plays, in seconds.
    /// </summary>
    public float length = 1f;

    private OnLevelCGEnd callBack;

    public void Play(OnLevelCGEnd callBack)
    {
        this.callBack = callBack;
        Invoke("CGEnd", length);
    }

    /// <summary>
    /// The cutscene is over, at its end or when the UI says so (overCg): it goes and the callback
    /// runs.
    /// </summary>
    void CGEnd()
    {
        CancelInvoke("CGEnd");
        Destroy(gameObject);
        if (callBack != null)
            callBack();
    }
}
