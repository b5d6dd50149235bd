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

    /// <summary>
    /// A new copy of the role's model.
    /// </summary>
    public GameObject getRoleModel(int roleId)
    {
        return (GameObject)Instantiate(roleModels[roleId]);
    }
}
