using UnityEngine;

/// <summary>
/// The pet's model and its skill animation; its AnimatorControl plays the pet's idle when the UI
/// asks (AnimatorEvent Pet_Idle).
/// </summary>
public class PetModelController : MonoBehaviour
{
    public static PetModelController instance;

    public delegate void OnLevelCGEnd();

    /// <summary>
    /// How long the skill animation plays, in seconds.
    /// </summary>
    public float skillAniTime = 1f;

    private AnimatorControl animCtrl;
    private OnLevelCGEnd skillCallBack;

    void Awake()
    {
        instance = this;
        animCtrl = GetComponent<AnimatorControl>();
        GameEventDispatcher.addEventListener(AnimatorEvent.Name, OnAnimatorEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeEventListener(AnimatorEvent.Name, OnAnimatorEvent);
    }

    void OnAnimatorEvent(object sender, GameEvent evt)
    {
        AnimatorEvent e = (AnimatorEvent)evt;
        if (e.eventType == AnimatorEventType.Pet_Idle)
            animCtrl.playIdle(e.param);
    }

    /// <summary>
    /// The animation plays for skillAniTime, then the callback runs.
    /// </summary>
    public void PlayPetSkillAni(OnLevelCGEnd callBack)
    {
        skillCallBack = callBack;
        animCtrl.animator.SetTrigger("PetSkillTrigger");
        Invoke("OnSkillAniEnd", skillAniTime);
    }

    void OnSkillAniEnd()
    {
        skillCallBack();
    }
}
