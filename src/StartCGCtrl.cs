using UnityEngine;

/// <summary>
/// The opening scene played before a level.
/// </summary>
public class StartCGCtrl : MonoBehaviour
{
    public static StartCGCtrl Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SetStartScene(int id)
    {
        throw new System.NotImplementedException();
    }
}
