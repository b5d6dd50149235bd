using UnityEngine;

/// <summary>
/// A cutscene that calls back when it ends.
/// </summary>
public class LevelCGCtrl : MonoBehaviour
{
    public delegate void OnLevelCGEnd();
}
