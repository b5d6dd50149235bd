/*
 * Spawns the particle once, when the named clip's normalized time passes createTime, and
 * optionally parents it to particleTr; a null particle means nothing spawns.
 */
using UnityEngine;

public class OnAnimationEnd : MonoBehaviour {

	public float createTime = 0.6f;//在播放到动画的 60% 的时候 进行特效的创建.

	public AnimationClip animClip;
	public GameObject particle;
	
	private Animation anim;
	public Transform particleTr;
	
	
	public bool isFollow;
	
	[HideInInspector]
	public bool isCreate;
	
	void OnEnable(){
		
		anim = animation;
		isCreate = false;
		// Reset on each enable so the effect can fire again.
		if(particle == null) isCreate = true;
	}
	
	void Update(){
		
		if(!isCreate && anim[animClip.name].normalizedTime > createTime){
			isCreate = true;
			GameObject particleInstance = (GameObject)Instantiate(particle, particleTr.position, particleTr.rotation);
			if(isFollow){
				particleInstance.transform.parent = particleTr;
			}
		}
	}
}
