/*
 * Plays clips from anims in weighted random order, with p holding each clip's weight, and queues
 * the next pick after the current clip's length has elapsed.
 */
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    public AnimationClip[] anims;
    public int []p;

    float upTime=0;

    AnimationClip curAnim;

    int totalP;
	// Use this for initialization
	void Start () {
        for(int i=0;i<p.Length;i++)
        {
            totalP += p[i];
        }


        curAnim = anims[GetNextAnimId()];
        animation.Play(curAnim.name);
	}
	
	// Update is called once per frame
	void Update () {
        upTime += Time.deltaTime;

        if(upTime>animation[curAnim.name].length)
        {
            upTime = 0;
            curAnim = anims[GetNextAnimId()];

            animation.PlayQueued(curAnim.name);
        }
	}

    int GetNextAnimId()
    {
        // r moves in steps of 1% of totalP; e.g. weights {1,3} give totalP 4, and r = 2.0 falls in
        // the second range (1 to 4), returning 1.
        float r = (Random.Range(0, 100) * 0.01f) * totalP;
        float t = 0;
        for(int i=0;i<p.Length;i++)
        {
            if (r > t && r < t + p[i])
            {
                return i;
            }
            t += p[i];
        }
        return 0;
    }
}
