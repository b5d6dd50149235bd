/*
 * Plays animClips one after another from the first each time the component is enabled, and
 * disables itself after the last clip ends.
 */
using UnityEngine;

public class AnimationOrderPlay : MonoBehaviour
{
    public AnimationClip[] animClips;
    public Animation anim;

    public string curAnimName;
    public int curAnimID;

    public void OnEnable()
    {
        curAnimID = 0;
        curAnimName = animClips[curAnimID].name;
        anim.Play(curAnimName);
    }

    public void Update()
    {
        Debug.Log(anim[curAnimName].time + "/" + anim[curAnimName].length);
        if (anim[curAnimName].time >= anim[curAnimName].length)
        {
            curAnimID++;
            if (curAnimID < animClips.Length)
            {
                curAnimName = animClips[curAnimID].name;
                anim.Stop();
                anim.Play(curAnimName);
            }
            else
            {
                // Disabling stops Update, so the last clip is left as it ended until the component
                // is enabled again.
                this.enabled = false;
            }
        }
    }
}
