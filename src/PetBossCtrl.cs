using UnityEngine;

/// <summary>
/// The pet boss on the pet boss road.
/// </summary>
public class PetBossCtrl : MonoBehaviour
{
    public static PetBossCtrl Instance;

    void Awake()
    {
        Instance = this;
    }

    public void OnSkillHurt()
    {
        throw new System.NotImplementedException();
    }
}
