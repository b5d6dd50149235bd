using UnityEngine;

/// <summary>
/// The role's skill cutscene.
/// </summary>
public class PlayerSkillCGCtrl : MonoBehaviour
{
    public void Play(LevelCGCtrl.OnLevelCGEnd callBack)
    {
        throw new System.NotImplementedException();
    }
}
