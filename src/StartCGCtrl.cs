using UnityEngine;

/// <summary>
/// The opening scene played before a level.
/// </summary>
public class StartCGCtrl : MonoBehaviour
{
    public static StartCGCtrl Instance;

    /// <summary>
    /// Opening scenes by id, counted from 1 as in LevelConfig.
    /// </summary>
    public GameObject[] startScenes;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the level's opening scene and hides the others.
    /// </summary>
    public void SetStartScene(int id)
    {
        for (int i = 0; i < startScenes.Length; i++)
            startScenes[i].SetActive(i == id - 1);
    }
}
