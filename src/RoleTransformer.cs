/*
 * Each time it is enabled, turns on only the entry whose index matches the current role and turns
 * off the rest. An out-of-range role leaves all of them off.
 */
using UnityEngine;

/// <summary>
/// 角色变换控制
/// </summary>
public class RoleTransformer : MonoBehaviour
{
    public GameObject[] transformers;               // 变换配置

    public void OnEnable()
    {
        if (transformers != null)
        {
            int roleIndex = GameDataManager.getCurrentRoleIndex();

            for (int i = 0; i < transformers.Length;i++ )
            {
                transformers[i].SetActive( i == roleIndex);
            }
        }      
    }
}
