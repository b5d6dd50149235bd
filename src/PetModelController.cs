using UnityEngine;

/// <summary>
/// The pet's model and its skill animation.
/// </summary>
public class PetModelController : MonoBehaviour
{
    public static PetModelController instance;

    public delegate void OnLevelCGEnd();

    void Awake()
    {
        instance = this;
    }

    public void PlayPetSkillAni(OnLevelCGEnd callBack)
    {
        throw new System.NotImplementedException();
    }
}
