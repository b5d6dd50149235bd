using UnityEngine;

/// <summary>
/// Builds role models from the role prefabs.
/// </summary>
public class RoleManager : MonoBehaviour
{
    public static RoleManager instance;

    public GameObject[] roleModels;

    void Awake()
    {
        instance = this;
    }

    public GameObject getRoleModel(int roleId)
    {
        throw new System.NotImplementedException();
    }
}
