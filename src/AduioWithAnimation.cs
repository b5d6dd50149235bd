/*
 * Starts its Animation clip at a random point and, once per loop while the game runs, plays the
 * attached AudioSource when the clip's normalized time passes playAudioTime and music is on;
 * becoming visible or invisible turns it on or off.
 */
using UnityEngine;

/// <summary>
/// 动画与音频同步
/// </summary>
public class AduioWithAnimation : MonoBehaviour
{
    public Animation animation;
    public AnimationClip ani;

    public float playAudioTime=0.1f;
    bool isPlay = false;

    void OnEnable()
    {
        if (MusicManager.instance != null)
            enabled = MusicManager.instance.IsMusicOn;
        animation[ani.name].time =Random.Range(0,100)/100f* animation[ani.name].length;
        animation.Play(ani.name);
    }

    void Update()
    {
        if (!(Master.GameState == GameState.Running))
            return;
        if (!isPlay&&animation[ani.name].normalizedTime > playAudioTime)
        {
            isPlay = true;
            if (MusicManager.instance != null&&MusicManager.instance.IsMusicOn)
                audio.Play();
        }
        if (isPlay)
        {
            if(animation[ani.name].normalizedTime>1)
            {
                // Wrapping into 0..1, e.g. 1.2 to 0.2, re-arms isPlay so the sound plays again on
                // the next loop.
                animation[ani.name].normalizedTime %= 1;
                isPlay = false;
            }
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
