/*
 * Freezes animClip on its first frame and plays it only when the player comes within
 * activeDistance; it is re-armed on enable and whenever the object becomes visible.
 */
using UnityEngine;

public class AnimationByDistance : MonoBehaviour
{
    public AnimationClip animClip;
    public float activeDistance = 50;
    private Transform playerTrans;
    private Transform self;
    private bool isActive = false;
    void Awake()
    {
        self = transform;
        isActive = true;
    }
    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        if (animClip == null)
            enabled = false;
        else
        {
            animation[animClip.name].time = 0;
            animation.Play(animClip.name);
            // Sample applies the pose at time 0 and Stop halts playback, so the object rests at
            // the clip start until triggered.
            animation.Sample();
            animation.Stop();
            isActive = false;
            playerTrans = PlayerControl.Instance.transform;
        }
    }

    public void Update()
    {
        if (!isActive)
        {
            // Squared distance against squared range, e.g. 50 becomes 2500, avoids a square root.
            if ((self.position - playerTrans.position).sqrMagnitude < activeDistance*activeDistance)
            {
                isActive = true;
                animation.Play(animClip.name);
            }
        }
    }

    public void OnBecameVisible()
    {
        Reset();
    }
}
