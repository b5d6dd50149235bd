using UnityEngine;

/// <summary>
/// The pet's skill cutscene.
/// </summary>
public class PetSkillCGCtrl : MonoBehaviour
{
    public void Play(LevelCGCtrl.OnLevelCGEnd callBack)
    {
        throw new System.NotImplementedException();
    }
}
