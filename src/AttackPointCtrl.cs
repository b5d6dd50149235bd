/*
 * A damageable point that plays a start sound when enabled and music is on, and loses Health on
 * each hit. On reaching zero it plays the dead animation, invokes the callback given to Init and
 * destroys itself half a second later.
 */
using UnityEngine;

public class AttackPointCtrl : MonoBehaviour
{
    public float Health = 2f;
    public AudioClip startAudio;
    public delegate void OnAttackPointDestroy();

    private OnAttackPointDestroy callBack;

    public GameObject destroyEffect;
    public Animator animator;

	public void OnEnable() {
		if (MusicManager.instance != null && MusicManager.instance.IsMusicOn)
	        audio.PlayOneShot(startAudio);
    }
    public void Init(OnAttackPointDestroy callBack, float health = 2f) {
        this.callBack = callBack;
        Health = health;
    }

    public void OnHurt(float damage)
    {
        // Hits once Health is at or below zero do nothing, so the callback fires only once.
        if (Health > 0)
        {
            Health -= damage;
            animator.SetTrigger("HurtTrigger");
            if (Health <= 0)
            {
                animator.SetTrigger("DeadTrigger");
                if (callBack != null)
                    callBack();
                Destroy(gameObject, 0.5f);
            }
        }
    }
}
