/*
 * Moves a spawned projectile in a straight line for a limited time and clears the obstacles it
 * touches. OnEnable captures the direction and resets the timer. Update moves the object and
 * destroys it after lifeTime seconds. OnTriggerEnter disables each hit obstacle, grants its reward
 * and events, or damages a boss once.
 */
using UnityEngine;

public class CleanObstacleItem : MonoBehaviour {
    public float speed = 20f;
    public float lifeTime = 1f;
    private Transform tr;
    private Vector3 moveDir;
    private float time;
    bool hasHurtBoss = false;//伤害BOSS
    void OnEnable()
    {
        tr = transform;
        // The direction is fixed when the object is enabled, so rotating it later does not steer
        // it. With speed 20 and lifeTime 1 it travels about 20 world units.
        moveDir = tr.forward.normalized;
        time = 0;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time > lifeTime)
        {
            Destroy(gameObject);
        }
        else
        {
            tr.Translate(moveDir * Time.deltaTime * speed, Space.World);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        //碰撞到障碍物
        if (col.CompareTag("Obstacle") ||col.CompareTag("BossObstacle"))
        {
            ObstacleComponent oc = col.GetComponent<ObstacleComponent>();
            if (oc != null)
            {
                TriggerResult result = oc.triggerResult;
                // While a pet boss is active, obstacles whose result is one of these three kinds
                // are left alone, and the method returns before any other handling.
                if (PetBossCtrl.Instance != null)
                {
                    if (result == TriggerResult.加速攻击 || result == TriggerResult.碰撞击飞 || result == TriggerResult.加速推送)
                    {
                        return;
                    }
                }
            }

            col.gameObject.SendMessage("OnCleanObstacle", SendMessageOptions.DontRequireReceiver);

            col.transform.gameObject.SetActive(false);

            // The component may sit on the collider's parent instead. The parent is checked only
            // when the collider itself had none.
            if (oc == null && col.transform.parent != null) oc = col.transform.parent.GetComponent<ObstacleComponent>();

            if (oc != null)
            {
                oc.CreateAward();
                oc.PlayTriggerAudio();
                if (oc.staticsticsType == StatisticsType.怪物)
                {
                    GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(oc));
                }
                if (GameControl.Instance.isLevelMode)
                {
                    LevelModelManager.Instance.CompareTarget(LevelType.GetObstacle, oc.obstacleID);
                }
                oc.gameObject.SetActive(false);
            }
        }

        //碰撞到Boss
        if (col.CompareTag("Boss") && !hasHurtBoss)
        {
            PetBossCtrl boss = col.gameObject.GetComponent<PetBossCtrl>();
            if (boss != null)
            {
                // The flag is set before the call, so each projectile hurts a boss at most once.
                // OnEnable does not reset it.
                hasHurtBoss = true;
                boss.OnSkillHurt();
            }
        }
    }
}
