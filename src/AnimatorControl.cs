/// <summary>
/// 通过动画控制器上动画的播放与状态的管理
/// </summary>
using System;
using System.Collections;
using Pathfinding.ClipperLib;
using Role.Player;
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{
    /// <summary>
    /// Every parameter call in this class targets this Animator; Awake binds the first one found in
    /// the children and Init may rebind it.
    /// </summary>
    public Animator animator;
    public Animation anim;
    public float runSpeed = 1;
    /// <summary>
    /// Read once in Awake; playRoll picks RollID 2 when it is 0 and 1 for any other role.
    /// </summary>
    private int roleIndex;
    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            // Unity delivers animation events to components on the Animator's own GameObject, so
            // the receiver is added there.
            animator.gameObject.AddComponent<PlayerAnimationEventReceiver>();
        }
        roleIndex = GameDataManager.getCurrentRoleIndex();
    }

    /// <summary>
    /// Rebinds animator from the children present at call time, so triggers sent afterwards go to
    /// the newly chosen Animator.
    /// </summary>
    public void Init()
    {
        var animators = GetComponentsInChildren<Animator>();
        if (animators != null)
        {
            // With two or more Animators the second is used.
            if (animators.Length >= 2)
            {
                animator = animators[1];
            }
            else
            {
                animator = animators[0];
            }
        }
        // One receiver per Animator object: Awake may have added it already.
        if (animator.GetComponent<PlayerAnimationEventReceiver>() == null)
            animator.gameObject.AddComponent<PlayerAnimationEventReceiver>();
    }

    #region 运行组
    /// <summary>
    /// 设置动画播放速度
    /// </summary>

    float runAnimSpeed;
    /// <summary>
    /// Forwards only changes: a repeated or negative speed is ignored, and since runAnimSpeed
    /// starts at 0 a first call with 0 sends nothing.
    /// </summary>
    public void SetRunSpeed(float speed)//随着人物增速加快动画的速度
    {
        if(runAnimSpeed != speed && speed >= 0)
        {
            animator.SetFloat("runSpeed", speed);
            runAnimSpeed = speed;
        }
    }

    /// <summary>
    /// 播放开场动画
    /// </summary>
    public void PlayStartAnim()
    {
        // RoleId is read from game data at call time rather than from the roleIndex cached in
        // Awake.
        animator.SetInteger("RoleId", GameDataManager.getCurrentRoleIndex());
        animator.SetTrigger("OpeningTrigger");
    }

    public void PlayEndofChangeScene()
    {
        animator.SetTrigger("EndChangeSceneTrigger");
    }
    IEnumerator doStopSkill()
    {
        animator.SetBool("IsSkillOver", true);
        // yield return 1 waits one frame, so IsSkillOver is true for a single frame and then
        // cleared, acting as a pulse.
        yield return 1;
        animator.SetBool("IsSkillOver", false);
    }

    /// <summary>
    /// 播放坐骑动画
    /// </summary>
    public void playRide()
    {
        // Pulses Run_Ani_Id 1 for one frame through changeRunAni, then holds IsRide until
        // stopPlayRide.
        changeRunAni(1);
        animator.SetBool("IsRide", true);
    }

    public void stopSkill()
    {
        StartCoroutine("doStopSkill");
    }

	public void stopPlayRide()
	{
		animator.SetBool("IsRide",false);
	}

    public void playRideAirShip()
    {
        animator.SetBool("IsRideShip", true);
    }

    public void stopPlayRideAirShip()
    {
        animator.SetBool("IsRideShip", false);
    }

    public void changeRunAni(int aniId)
    {
        // String-form StartCoroutine passes aniId as the coroutine's single argument.
        StartCoroutine("doChangeRunAni", aniId);
    }

    IEnumerator doChangeRunAni(int aniId)
    {
        animator.SetInteger("Run_Ani_Id", aniId);
        // PetID is sent one-based, e.g. pet index 0 becomes 1; both parameters return to 0 one
        // frame later.
        animator.SetInteger("PetID", GameDataManager.getCurrentPetIndex() + 1);
        yield return 1;
        animator.SetInteger("Run_Ani_Id", 0);
        animator.SetInteger("PetID", 0);
    }

    /// <summary>
    /// 重置跑步动作
    /// </summary>
    public void ResetRun()
    {
        // Clears the same two parameters immediately, without the one-frame wait doChangeRunAni
        // uses.
        animator.SetInteger("Run_Ani_Id", 0);
        animator.SetInteger("PetID", 0);
    }
    #endregion

    #region 结束
    /// <summary>
    /// 任务成功时播放动画
    /// </summary>
    /// <param name="aniId"></param>
    public void playMissionSuccess(int aniId)
    {
        animator.SetTrigger("VictoryTrigger");
    }

    /// <summary>
    /// 任务失败时播放动画
    /// </summary>
    /// <param name="aniId"></param>
    public void playMissionFailed(int aniId)
    {
        animator.SetTrigger("FailedTrigger");
    }
    #endregion

    #region 引导动画
    public void playNeedPet()
    {
        animator.SetTrigger("IsNeedPetAni");
    }


    //选择角色时的动画
    public void playSelectRoleAni(int roleId)
    {
        UnityEngine.Debug.Log(gameObject.name + "__playSelectRoleAni");
        animator.SetInteger("Idle_Ani_Id", roleId);
        animator.SetTrigger("IsPlaySelectRole");
    }

    //待机动画
    public void playIdle(int idleId)
    {
        animator.SetInteger("Idle_Ani_Id", idleId);
        animator.SetTrigger("IsPlayIdle");
    }
    #endregion

    #region 技能
    /// <summary>
    /// 使用技能时播放动画
    /// </summary>
    public void playSkillAni(int aniId)
    {
        // Only FLY_BY_ITEM plays anything; any other id leaves the Animator untouched.
        switch ((SkillType)aniId)
        {
            case SkillType.FLY_BY_ITEM:
                animator.SetBool("IsFly", true);
                animator.SetTrigger("FlyTrigger");
                break;
        }
    }

    IEnumerator doSkillAni(int aniId)
    {
        animator.SetBool("IsFallToGround", false);
        animator.SetBool("IsUseSkill", true);
        animator.SetInteger("Skill_Ani_Id", aniId);
        animator.SetTrigger("UsePetSkillTrigger");
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// 使用冲刺
    /// </summary>
    public void playAcc()
    {
        animator.SetTrigger("AccTrigger");
    }

    public void PlayAccHit(float _accTime)
    {
        animator.SetTrigger("AccAttackTrigger");
        // After _accTime seconds StopAccHit sends the stop trigger; e.g. 2.5 ends the attack
        // animation 2.5 seconds later.
        Invoke("StopAccHit", _accTime);
    }

    void StopAccHit()
    {
        animator.SetTrigger("AccAttackStopTriger");
    }
    #endregion

    #region 死亡组
    /// <summary>
    /// 角色播放受伤动作
    /// </summary>
    /// 
    public void playHurt()
    {
        animator.SetTrigger("HurtTrigger");
    }
    /// <summary>
    /// 死亡时播放动画
    /// </summary>
    public void playDead(int deadAniId)
    {
        UnityEngine.Debug.Log(gameObject.name + "__playDead");
        animator.SetTrigger("DeadTrigger");
    }

    public void playResurrection(int playerLife)
    {
        UnityEngine.Debug.Log(gameObject.name + "__playResurrection:"+ playerLife);
        animator.SetTrigger("ResurrectionTrigger");
    }
    #endregion

    #region 行动组
    public void playTurnLeft(int isTurnBack=0)
    {
        // TurnID 1 means left and 2 right; both turns fire the same TurnTrigger.
        animator.SetInteger("TurnID",1);
        animator.SetTrigger("TurnTrigger");
    }

    public void playTurnRight(int isTurnBack=0)
    {
        animator.SetInteger("TurnID", 2);
        animator.SetTrigger("TurnTrigger");
    }

    public void playRiseToAir()
    {
        // Drops a FlyTrigger still pending, so only InAirTrigger is queued.
        animator.ResetTrigger("FlyTrigger");
        animator.SetTrigger("InAirTrigger");
    }

    public void playFallToGround()
    {
        animator.SetTrigger("GroundedTrigger");
        // A turn requested before landing is discarded rather than left queued.
        animator.ResetTrigger("TurnTrigger");
    }

    public void playHighJump()
    {
        // Drops a pending landing trigger so it cannot fire alongside the high jump.
        animator.ResetTrigger("GroundedTrigger");
        animator.SetTrigger("HighJumpTrigger");
    }

    public void playJump()
    {
        // Jump, roll and hit requests are ignored while layer 0 is in, or moving to, a state
        // tagged Acc.
        if (IsInState("Acc")) return;
        // Integer Random.Range excludes its maximum, so JumpID is 1 or 2.
        animator.SetInteger("JumpID", UnityEngine.Random.Range(1, 3));
        animator.SetTrigger("JumpTrigger");
        // Clearing a pending hit lets the jump take over a hit that has not been consumed yet.
        animator.ResetTrigger("HitTrigger");
    }

    public void playRoll()
    {
        if (IsInState("Acc")) return;
        animator.SetInteger("RollID", roleIndex == 0 ? 2 : 1);
        animator.SetTrigger("RollTrigger");
        animator.ResetTrigger("HitTrigger");
    }

    public void playHitEnemy()
    {
        if (IsInState("Acc")) return;
        // HitID comes from the attack controller's current attack animation id, read at call time.
        animator.SetInteger("HitID", PlayerControl.Instance.attackCtrl.AttackAnimID);
        animator.SetTrigger("HitTrigger");
        StartCoroutine("ResetHitEnemy");
    }

    IEnumerator ResetHitEnemy()
    {
        // Waits one frame; if the Animator has not consumed HitTrigger by then, it is discarded
        // instead of firing later.
        yield return null;
        animator.ResetTrigger("HitTrigger");
    }

    /// <summary>
    /// 起跳奔跑
    /// </summary>
    public void PlayHunkerAnim()
    {
        // Turns off pausing as soon as the hunker animation starts; PauseGame and IsGamePause read
        // this flag.
        Master.canPause = false;
        animator.SetTrigger("HunkerTrigger");
    }

    public void PlayRollLoop()
    {
        animator.SetBool("isRollLoop", true);
    }

    public void StopRollLoop()
    {
        animator.SetBool("isRollLoop",false);
    }

    bool IsInState(string tag)
    {
        // During a transition the next state is checked too, so entering an Acc state already
        // counts.
        return animator.GetCurrentAnimatorStateInfo(0).IsTag(tag) || animator.GetNextAnimatorStateInfo(0).IsTag(tag);
    }
    #endregion

    /// <summary>
    /// Clears ten pending triggers at once; triggers not listed, such as DeadTrigger,
    /// VictoryTrigger or GroundedTrigger, keep any pending value.
    /// </summary>
    public void Reset()
    {
        animator.ResetTrigger("HitTrigger");
        animator.ResetTrigger("RollTrigger");
        animator.ResetTrigger("JumpTrigger");
        animator.ResetTrigger("TurnTrigger");
        animator.ResetTrigger("FlyTrigger");
        animator.ResetTrigger("AccTrigger");
        animator.ResetTrigger("HurtTrigger");
        animator.ResetTrigger("HighJumpTrigger");
        animator.ResetTrigger("InAirTrigger");
        animator.ResetTrigger("ResurrectionTrigger");
    }

    public void SetWeaponPos(float weaPos)
    {
        animator.SetFloat("weaponPos", weaPos);
    }
}
