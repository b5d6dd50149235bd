/*
 * Drives one reusable monster through a state machine. Init resets it and rolls its drop, Update
 * dispatches on the current MonsterStats value each frame, and EnterState runs each state's entry
 * work before storing it. A monster stays hidden until its target comes within showDis, then plays
 * a show clip and idles. It chases within alertDis and attacks within attackDis, and OnHurt pushes
 * it into 受伤 and 死亡. Its drop is picked through MonsterDropManager, may be swapped for item 2
 * against shared counts, and adds to rmbNumInScene, which RecycleAsset takes back before removal
 * or a bomb.
 */
using UnityEngine;
using System.Collections;

public class MonsterControl : MonoBehaviour {

    /// <summary>
    /// Key into MonsterDropManager's drop table; monster 3 also gets its own drop swap in
    /// MakeDropInfo.
    /// </summary>
    public int monsterID;

    public Transform targetTrans;
    public Transform monsterTrans;

    /// <summary>
    /// Maximum health. Init overwrites it from the generator or the health table, and the HP bar
    /// ratio divides by it.
    /// </summary>
    public float health = 3f;
    public int attackforce = 1;
    /// <summary>
    /// showDis, alertDis and attackDis are squared before comparison, so 60 tests against 3600;
    /// alertDis is never checked while GE_IsGuide reads -2.
    /// </summary>
    public float showDis = 60f;
    public float alertDis = 60f;
    public float attackDis = 30f;
    /// <summary>
    /// Chance from 0 to 1 that OnDie spawns DeadTip for one second.
    /// </summary>
    public float showDeadTipRate = 0.5f;

    public GameObject attackTip;

    public Animation anim;
    public float showRate = 0f;
    /// <summary>
    /// Seconds the monster stays in 受伤 before UpdateHurt restores the state it was hit in.
    /// </summary>
    public float freezTime = 0.5f;
    public AnimationClip[] showAnims;
    public AnimationClip idleAnim;
    public AnimationClip moveAnim;
    public AnimationClip hurtAnim;
    public AnimationClip dieAnim;


    public AudioClip showAudio;
    public AudioClip hurtAudio;
    public AudioClip dieAudio;

    public HPBarCtrl HPBar;
    public Transform HPTrans;

    public GameObject ExploreEffect;
    public Transform ExploreEffectTrans;
    public GameObject DeadTip;

    public GameObject deadHideObj;
    /// <summary>
    /// A value above 0 makes RecycleAsset hurt obstacle-layer colliders within this radius by
    /// bombDamage before removal.
    /// </summary>
    public float bombRange = 0;
    public float bombDamage = 0;

    public MonsterIdleMoveComponent idleMoveComponent;
    public MonsterAttackMoveComponent attackMoveComponent;
    public MonsterAttack monsterAttack;

    private Transform self;

    private AnimationClip showAnim;
    private AudioSource audioSource;

    private float curHealth;
    // The prefab's health, which Init restores on reuse before a generator or the paid monsters'
    // health table sets its own.
    private float prefabHealth;
    /// <summary>
    /// stats is the state Update dispatches on; preStats is the state to return to after a hurt
    /// freeze.
    /// </summary>
    private MonsterStats stats;
    private MonsterStats preStats;

    /// <summary>
    /// Layer bit mask rather than a layer index, as Physics.OverlapSphere expects.
    /// </summary>
    private int obstacleLayer;

    public Transform DropItemShowPos;

    #region 我
    private MonsterDropItemConfig mDropItemCfg = null;
    // What this monster's shown 1502 drop added to rmbNumInScene, for RecycleAsset to take back.
    private int rmbNumAdded = 0;
    /// <summary>
    /// Set once the hurt sound has played for the current pass of the hurt clip.
    /// </summary>
    private bool isPlayHurtAudio = false;
    private float freezTimer;

    /// <summary>
    /// Cached clip names used to index anim: move and die names are set in Awake, the hurt name on
    /// entering 受伤, and the show name per show.
    /// </summary>
    private string showAnimName, moveAnimName, hurtAnimName, dieAnimName;

    public void SetDropInfo(MonsterDropItemConfig dropInfo)
    {
        mDropItemCfg = dropInfo;
    }

    public MonsterDropItemConfig GetDropInfo()
    {
        return mDropItemCfg;
    }
    #endregion

    /// <summary>
    /// Health left: 0 once the monster has died.
    /// </summary>
    public float CurHealth
    {
        get { return curHealth; }
    }

    void Awake()
    {
        self = this.transform;
        curHealth = this.health;
        prefabHealth = this.health;
        // Sounds go through MusicManager's audio source rather than one on this object.
        audioSource = MusicManager.instance.audio;
        obstacleLayer = 1 << LayerMask.NameToLayer("Obstacle");


        if (moveAnim != null)
            moveAnimName = moveAnim.name;

        if (dieAnim != null)
            dieAnimName = dieAnim.name;

        // Falls back to the Animation component on the model when none is assigned.
        if (anim == null && monsterTrans.animation != null)
            anim = monsterTrans.animation;
    }

    /// <summary>
    /// Resets the monster for a fresh spawn and must run before it is shown. Health is set in three
    /// layers: the prefab value, then the generator's value, then MakeDropInfo may replace it from
    /// the health table for an item 1502 drop.
    /// </summary>
    public void Init(MonsterGenerator monsterGenerator = null, Transform target = null, int looptimes = 0)
    {
		if(target ==null)
			this.targetTrans = PlayerControl.Instance.transform;
		else
			this.targetTrans = target;


        this.stats = MonsterStats.无;
        this.preStats = stats;
        // Restores prefab health so a reused monster keeps nothing from a previous generator or
        // health table.
        this.curHealth = this.health = prefabHealth;

        if (monsterGenerator != null)
        {
            // Health grows by half the generator value per loop, capped at three loops: generator
            // health 10 with looptimes 2 gives 20, and any looptimes above 3 gives 25.
            this.curHealth = monsterGenerator.health * (1f + 0.5f * (looptimes>3?3:looptimes));
            this.health = curHealth;
            this.attackforce = monsterGenerator.attackforce;
            if (this.monsterAttack != null)
                this.monsterAttack.damage = attackforce;
        }

        this.monsterTrans.localPosition = Vector3.zero;
        this.monsterTrans.localRotation = Quaternion.identity;
        // The model stays inactive until CheckShow finds the target within showDis and
        // OnMonsterShow activates it.
        this.monsterTrans.gameObject.SetActive(false);

        if (deadHideObj != null)
            deadHideObj.SetActive(true);

        if (this.attackTip != null)
            this.attackTip.SetActive(false);

        if (idleMoveComponent != null)
        {
            idleMoveComponent.Reset(true);
            if (monsterGenerator != null)
                idleMoveComponent.SetMoveSpeed(monsterGenerator.speed);
            if (idleMoveComponent.splineObstacleAttribute != null)
            {
                idleMoveComponent.splineObstacleAttribute.drawGizmos = false;
            }
        }

        if (attackMoveComponent != null)
        {
            attackMoveComponent.Reset(true);
            if (monsterGenerator != null)
                attackMoveComponent.SetMoveSpeed(monsterGenerator.speed);
            if (attackMoveComponent.splineObstacleAttribute != null)
                attackMoveComponent.splineObstacleAttribute.drawGizmos = false;
        }

        #region 我(begin)
        // Drops are only rolled and shown when GE_IsGuide reads -2; OnDie and SerchTarget test
        // the same value.
        if( GameDataManager.getVali (G_DataType.GE_IsGuide,false) == -2)
        {
        // Must stay last in Init, because a shown 1502 drop can replace the health set above.
        MakeDropInfo(looptimes); 
        }
        #endregion
    }

    void MakeDropInfo(int looptimes)
    {
        // Null when no entry for this monster is eligible at this loop count.
        mDropItemCfg = MonsterDropManager.instance.GetDropItemConfig(monsterID, looptimes);
        // Item 1502 drops go through AdjustModelDrop, which may swap them for item 2, or return
        // null outside the Normal and Elegant models so no drop is shown.
        if (mDropItemCfg != null && mDropItemCfg.ItemId == 1502)
        {
            mDropItemCfg = this.AdjustModelDrop(mDropItemCfg);
        }
        //这段代码要特殊怪怪物掉落改变才需要
        if (mDropItemCfg != null && this.monsterID == 3)
        {
            if (!(mDropItemCfg.ItemId == 2))
            {
                if (ItemManager.instance.GetItem(mDropItemCfg.ItemId).Count > 0)
                {
                    mDropItemCfg = new MonsterDropItemConfig();
                    mDropItemCfg.ItemId = 2;
                    mDropItemCfg.AfterLoopTimes = 0;
                    mDropItemCfg.DropWeight = 1;
                    mDropItemCfg.ItemName = "";
                    mDropItemCfg.MonsterId = 1;
                    mDropItemCfg.Nums = 25;
                }

            }

        }

        // Only a config with an ItemName gets a show object; the item 2 replacements built here
        // have an empty name and fall to the else branch, which only clears old children.
        if (mDropItemCfg != null && !string.IsNullOrEmpty(mDropItemCfg.ItemName))
        {
            if (DropItemShowPos != null)
            {
                // Old show objects are destroyed first so a reused monster shows a single item.
                foreach (Transform trans in DropItemShowPos)
                {
                    GameObject.Destroy(trans.gameObject);
                }

                GameObject showObj = Instantiate(MonsterDropManager.instance.DropItemShowPrefab) as GameObject;

                showObj.transform.parent = DropItemShowPos;
                showObj.transform.localPosition = Vector3.zero;
                showObj.transform.localScale = Vector3.one;
                showObj.transform.localEulerAngles = Vector3.zero;

                showObj.GetComponent<MonsterDropItemShow>().CreateShowItem(mDropItemCfg.ItemName);

                #region 怪物刷新控制
                if (mDropItemCfg.ItemId == 1502)
                {
                    #region 刷新怪物血量
                    // Shown 1502 amounts are counted in rmbNumInScene, which AdjustModelDrop adds
                    // to the owned count when judging later drops.
                    MonsterDropManager.instance.rmbNumInScene += mDropItemCfg.Nums;
                    rmbNumAdded = mDropItemCfg.Nums;

                    // The property uses up its first-show flag or a random roll on each read, and
                    // the hint plays only for the Normal model.
                    if (MonsterDropManager.instance.needShowHuaFeiMonsterHintSound)
                        if (MonsterTypeManager.instance.GetMonsterModelType() == MonsterModelType.Normal)
                        {
                            MusicManager.instance.PlayMonsterFeeExist();
                        }

                    // The health table is keyed by the owned count of item 1502; with no matching
                    // entry the health from Init stands.
                    if (SpecialMonsterGeneratorManager.instance != null && SpecialMonsterGeneratorManager.instance.HuaFeiMonsterHealthConfigDict.ContainsKey(ItemManager.instance.GetItem(1502).Count))
                    {
                        curHealth = SpecialMonsterGeneratorManager.instance.HuaFeiMonsterHealthConfigDict[ItemManager.instance.GetItem(1502).Count].health;
                        health = curHealth;
                    }
                    #endregion
                }
                #endregion
            }
        }

        else
        {
            if (DropItemShowPos != null)
            {
                foreach (Transform trans in DropItemShowPos)
                {
                    GameObject.Destroy(trans.gameObject);
                }
            }
        }
    }

    #region 怪物掉落调整
    /// <summary>
    /// Decides whether a 1502 drop is kept by projecting owned count plus rmbNumInScene plus this
    /// drop. Under Normal, owning 40 with nothing in the scene and Nums 10 projects 50, which meets
    /// the last tier and swaps the drop for 5 of item 2; owning 60 with Nums 5 projects 65 and
    /// keeps it. Elegant counts item 1505 instead, and any other model returns null.
    /// </summary>
    private MonsterDropItemConfig AdjustModelDrop(MonsterDropItemConfig mDropItemCfg)
    {
        MonsterModelType type = MonsterTypeManager.instance.GetMonsterModelType();
        if (type == MonsterModelType.Normal)
        {
            #region 调整掉落
            // At 100 or more the drop survives only if GetGiveResult is true; from 85 to 99
            // BeginGetGiveResult is called.
            if (ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums >= 100)
            {
                if (!SpecialMonsterGeneratorManager.instance.GetGiveResult())
                {
                    mDropItemCfg = new MonsterDropItemConfig();
                    mDropItemCfg.ItemId = 2;
                    mDropItemCfg.AfterLoopTimes = 0;
                    mDropItemCfg.DropWeight = 1;
                    mDropItemCfg.ItemName = "";
                    mDropItemCfg.MonsterId = 1;
                    mDropItemCfg.Nums = 5;
                }
            }
            else if (ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums >= 85)
            {
                SpecialMonsterGeneratorManager.instance.BeginGetGiveResult();
            }


            // These tiers read mDropItemCfg again, so a drop swapped above is tested with its new
            // Nums of 5.
            if (ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums >= 70 && mDropItemCfg.Nums >= 5)
            {
                mDropItemCfg = new MonsterDropItemConfig();
                mDropItemCfg.ItemId = 2;
                mDropItemCfg.AfterLoopTimes = 0;
                mDropItemCfg.DropWeight = 1;
                mDropItemCfg.ItemName = "";
                mDropItemCfg.MonsterId = 1;
                mDropItemCfg.Nums = 5;
            }
            else if (ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums >= 50 && mDropItemCfg.Nums >= 10)
            {
                mDropItemCfg = new MonsterDropItemConfig();
                mDropItemCfg.ItemId = 2;
                mDropItemCfg.AfterLoopTimes = 0;
                mDropItemCfg.DropWeight = 1;
                mDropItemCfg.ItemName = "";
                mDropItemCfg.MonsterId = 1;
                mDropItemCfg.Nums = 5;
            }
            return mDropItemCfg;
            #endregion
        }
        else if (type == MonsterModelType.Elegant)
        {

            #region 调整掉落
            if (ItemManager.instance.GetItem(1505).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums >= 50 && mDropItemCfg.Nums >= 10)
            {
                mDropItemCfg = new MonsterDropItemConfig();
                mDropItemCfg.ItemId = 2;
                mDropItemCfg.AfterLoopTimes = 0;
                mDropItemCfg.DropWeight = 1;
                mDropItemCfg.ItemName = "";
                mDropItemCfg.MonsterId = 1;
                mDropItemCfg.Nums = 5;
            }
            else if (ItemManager.instance.GetItem(1505).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums >= 80 && mDropItemCfg.Nums >= 5)
            {
                mDropItemCfg = new MonsterDropItemConfig();
                mDropItemCfg.ItemId = 2;
                mDropItemCfg.AfterLoopTimes = 0;
                mDropItemCfg.DropWeight = 1;
                mDropItemCfg.ItemName = "";
                mDropItemCfg.MonsterId = 1;
                mDropItemCfg.Nums = 5;
            }
            return mDropItemCfg;
            #endregion
        }
        else
            return null;
    }
    #endregion

    /// <summary>
    /// Item 2 amount rolled in OnDie when there is no DropItemShowPos.
    /// </summary>
    private int tempDropNums = 0;

    // Update is called once per frame
    public void Update()
    {
        // States 出场 to 攻击 advance only while the game is Running; 无, 受伤 and 死亡 advance regardless,
        // and 回收资源 has no case, so a recycled monster does nothing until Init.
        switch (stats)
        {
            case MonsterStats.无:
                CheckShow();
                break;
            case MonsterStats.出场:
                if (Master.GameState == GameState.Running)
                    UpdateShowAnim();
                break;
            case MonsterStats.待机:
                if (Master.GameState == GameState.Running)
                {
                    SerchTarget();
                }
                break;
            case MonsterStats.追踪目标:
                if (Master.GameState == GameState.Running)
                    GotoTarget();
                break;
            case MonsterStats.攻击:
                if (Master.GameState == GameState.Running)
                    UpdateAttack();
                break;
            case MonsterStats.受伤:
                UpdateHurt();
                break;
            case MonsterStats.死亡:
                UpdateDead();
                break;
        }
    }

    /// <summary>
    /// Runs the entry work for newStats before storing it, so the 受伤 case can still read the state
    /// being left.
    /// </summary>
    private void EnterState(MonsterStats newStats)
    {
        switch (newStats)
        {
            case MonsterStats.出场:
                OnMonsterShow();
                break;
            case MonsterStats.待机:
                // Re-enables the collider that OnDie turns off, so the model can be hit again.
                monsterTrans.collider.enabled = true;
                if (this.attackTip != null)
                    this.attackTip.SetActive(true);

                if (idleAnim != null)
                    anim.Play(idleAnim.name);
                break;
            case MonsterStats.追踪目标:
                if (attackMoveComponent != null)
                {
                    attackMoveComponent.Reset(false);
                    attackMoveComponent.SetMoveTarget(targetTrans);
                }
                break;
            case MonsterStats.受伤:
                // Repeated hits keep the first saved state, so the freeze returns to the state
                // before the first hit rather than to 受伤.
                if (stats != MonsterStats.受伤)
                    preStats = stats;

                freezTimer = 0;
                if (hurtAnim != null)
                {
                    hurtAnimName = hurtAnim.name;
                    anim.Play(hurtAnimName);
                    if (moveAnim != null)
                        anim.PlayQueued(moveAnimName);
                }
                break;
            case MonsterStats.死亡:
                OnDie();
                break;
            case MonsterStats.回收资源:
                RecycleAsset();
                break;
        }

        stats = newStats;
    }

    private void CheckShow()
    {
        // Falls back to the player when no target was set.
        if (targetTrans == null)
        {
            targetTrans = PlayerControl.Instance.transform;
        }

        if (IsPlayerInArea(showDis))
        {
            EnterState(MonsterStats.出场);
        }
    }

    private void OnMonsterShow()
    {
        this.monsterTrans.gameObject.SetActive(true);
        if (showAnims != null && showAnims.Length > 0)
        {
            // Picks one show clip at random; the int Random.Range excludes its upper bound, so
            // every index can come up.
            showAnim = showAnims[Random.Range(0, showAnims.Length)];
            showAnimName = showAnim.name;
            anim[this.showAnimName].time = 0f;
            anim[this.showAnimName].wrapMode = WrapMode.Once;
            anim.Play(this.showAnimName);
        }
        else
        {
            showAnim = null;
        }

        if (showAudio != null && MusicManager.instance.IsMusicOn) audioSource.PlayOneShot(showAudio);
    }

    /// <summary>
    /// Moves to 待机 once the show clip passes 95% of its length, or at once when there is no show
    /// clip.
    /// </summary>
    private void UpdateShowAnim()
    {
        if (showAnim == null)
        {
            EnterState(MonsterStats.待机);
        }
        else if (anim[this.showAnimName].normalizedTime > 0.95f)
        {
            EnterState(MonsterStats.待机);
        }
    }

    private void SerchTarget()
    {
        // Idle movement runs each frame in 待机 whether or not a chase starts.
        if (idleMoveComponent != null)
            idleMoveComponent.UpdateMove();

        // When GE_IsGuide reads -2 the monster never chases; it only idles.
        if (!(GameDataManager.getVali(G_DataType.GE_IsGuide, false) == -2))
        {
            if (IsPlayerInArea(alertDis))
            {
                EnterState(MonsterStats.追踪目标);
            }
        }
    }

    private void GotoTarget()
    {
        if (attackMoveComponent != null)
        {
            attackMoveComponent.UpdateMove();
        }

        if (moveAnim != null)
            anim.Play(this.moveAnimName);

        if (InAttackArea())
        {
            EnterState(MonsterStats.攻击);
        }
    }

    /// <summary>
    /// Attack timing is left to MonsterAttack, whose damage Init sets from the generator.
    /// </summary>
    private void UpdateAttack()
    {
        if (monsterAttack != null)
        {
            monsterAttack.UpdateAttack();
        }
    }

    /// <summary>
    /// Counts freeze time, then restores preStats by direct assignment, so that state's entry work
    /// such as the collider, clips and mover reset does not run again.
    /// </summary>
    private void UpdateHurt()
    {
        freezTimer += Time.deltaTime;
        if (freezTimer > freezTime)
        {
            stats = preStats;
        }

        if (hurtAnim != null)
        {
            // Plays the hurt sound once per pass of the hurt clip: after it passes 25%, arming
            // again when the clip time falls under 10%.
            if (!isPlayHurtAudio)
            {
                if (anim[hurtAnimName].normalizedTime > 0.25f)
                {
                    if (hurtAudio != null)
                    {
                        if (MusicManager.instance.IsMusicOn) audioSource.PlayOneShot(hurtAudio);
                    }

                    isPlayHurtAudio = true;
                }
            }
            else
            {
                if (anim[hurtAnimName].normalizedTime < 0.1f)
                {
                    isPlayHurtAudio = false;
                }
            }
        }
    }

    /// <summary>
    /// Hides the HP bar past half the death clip and recycles past 95%, or recycles at once when
    /// there is no death clip.
    /// </summary>
    private void UpdateDead()
    {
        if (dieAnim == null)
        {
            EnterState(MonsterStats.回收资源);
        }
        else
        {
            if (anim[dieAnimName].normalizedTime > 0.95f)
            {
                EnterState(MonsterStats.回收资源);
            }

            if (anim[dieAnimName].normalizedTime > 0.5f)
            {
                HideHPBar();
            }
        }
    }

    /// <summary>
    /// Compares squared distances to skip a square root, so dis 60 tests against 3600. While the
    /// player runs back the test flips and is true when the target is farther than dis.
    /// </summary>
    private bool IsPlayerInArea(float dis)
    {
        bool isRunBack = PlayerControl.Instance.character.isRunBack;
        float distance = (monsterTrans.position - targetTrans.position).sqrMagnitude;
        float areaDis = dis * dis;
        if ((isRunBack && distance > areaDis) || (!isRunBack && distance < areaDis))
        {
            return true;
        }

        return false;
    }

    public bool InAttackArea()
    {
        // Unlike IsPlayerInArea, this ignores isRunBack.
        return (monsterTrans.position - targetTrans.position).sqrMagnitude < attackDis * attackDis;
    }

    /// <summary>
    /// Hits count only with health left and in 待机, 追踪目标, 攻击 or 受伤, so a hidden or showing monster
    /// takes no damage. When GE_IsGuide reads -2 health still drops and the monster can die, but it
    /// is not frozen in 受伤.
    /// </summary>
    public void OnHurt(float damage)
    {
        if (curHealth > 0)
        {
            if (stats == MonsterStats.攻击 || stats == MonsterStats.受伤 || stats == MonsterStats.追踪目标 || stats == MonsterStats.待机)
            {
                UpdateHealth(damage);

                if (!(GameDataManager.getVali(G_DataType.GE_IsGuide, false) == -2))
                    EnterState(MonsterStats.受伤);

                // Runs after 受伤 is entered, so a killing hit ends in 死亡.
                CheckDie();
            }
        }
    }

    /// <summary>
    /// Clamps health at zero and sets the HP bar to the health ratio; health 3 after one damage
    /// shows 2/3. The bar is fetched from PlayerAttackCtrl on the first hit.
    /// </summary>
    private void UpdateHealth(float damage)
    {
        curHealth -= damage;
        if (curHealth < 0)
            curHealth = 0;


        if (HPBar == null)
        {
            HPBar = PlayerAttackCtrl.Instance.GetHpBar().GetComponent<HPBarCtrl>();
            HPBar.SetMaster(this, curHealth / health);
            HPBar.gameObject.SetActive(true);
        }

        HPBar.SetValue(curHealth / health);
    }

    private void CheckDie()
    {
        if (curHealth <= 0)
        {
            EnterState(MonsterStats.死亡);
        }
    }

    private void OnDie()
    {
        // Collider off so the dying model takes no more hits; entering 待机 on the next spawn turns
        // it on again.
        monsterTrans.collider.enabled = false;

        if (dieAudio != null && MusicManager.instance.IsMusicOn) audioSource.PlayOneShot(dieAudio);

        if (DeadTip != null)
        {
            if (Random.RandomRange(0f, 1f) < showDeadTipRate)
            {
                GameObject hpTip = (GameObject)Instantiate(DeadTip, monsterTrans.position, monsterTrans.rotation);
                GameObject.Destroy(hpTip, 1f);
            }
        }

        if (deadHideObj != null)
            deadHideObj.SetActive(false);

        if (this.attackTip != null)
            this.attackTip.SetActive(false);

        GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(this));

        if (dieAnim != null)
        {
            anim[dieAnimName].wrapMode = WrapMode.Once;
            anim.CrossFade(dieAnimName);
        }

        if (ExploreEffect != null)
        {
            GameObject die = (GameObject)Instantiate(ExploreEffect, ExploreEffectTrans.position, ExploreEffectTrans.rotation);
            GameObject.Destroy(die, 1.5f);
        }


        #region 我
        // Drops are paid out only when GE_IsGuide reads -2, the same condition under which Init
        // rolls them.
        if( GameDataManager.getVali (G_DataType.GE_IsGuide,false) == -2)
        {
        if (mDropItemCfg != null)
        {
            if (DropItemShowPos != null)
            {
                #region 新增13级后掉起床基金动画
                // A 1502 drop is reported as item 1505 under the Elegant model; the amount stays
                // Nums.
                if (MonsterTypeManager.instance.GetMonsterModelType() == MonsterModelType.Elegant && mDropItemCfg.ItemId == 1502)
                {
                    LTUIInterface.instance.ShowMonsterRewardAni(1505, mDropItemCfg.Nums, DropItemShowPos.position);
                }
                else
                {
                    LTUIInterface.instance.ShowMonsterRewardAni(mDropItemCfg.ItemId, mDropItemCfg.Nums, DropItemShowPos.position);
                }
                #endregion
                foreach (Transform trans in DropItemShowPos)
                {
                    GameObject.Destroy(trans.gameObject);
                }

            }
            else
            {
                if (mDropItemCfg.ItemId == 2)
                {
                    // Item 2 without a show position is randomized with integer maths: Nums 25
                    // gives Random.Range(15, 30), so 15 to 29; Nums 1 gives Range(0, 1), which
                    // yields 0 and is raised to 1.
                    tempDropNums = Random.Range(mDropItemCfg.Nums * 3 / 5, mDropItemCfg.Nums * 6 / 5);
                    if (tempDropNums == 0)
                        tempDropNums = 1;
                }
                else
                    tempDropNums = mDropItemCfg.Nums;

                LTUIInterface.instance.ShowMonsterRewardAni(mDropItemCfg.ItemId, tempDropNums, monsterTrans.position);

            }
        }
        }
        #endregion
    }

    private void HideHPBar()
    {
        if (HPBar != null)
        {
            HPBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both paths take back what the shown drop added to rmbNumInScene.
    /// </summary>
    public void RecycleAsset()
    {
        // Zeroing rmbNumAdded makes a second call subtract nothing.
        MonsterDropManager.instance.rmbNumInScene -= rmbNumAdded;
        rmbNumAdded = 0;
        if (bombRange > 0)
        {
            StartCoroutine(BombAround());
        }
        else
        {
            MonsterManager.Instance.RemoveMonsterOutGround(self);
        }
    }

    /// <summary>
    /// Hides the model, sends OnHurt with bombDamage up the hierarchy of each obstacle-layer
    /// collider in range, one collider per frame, and removes the monster only after the last one.
    /// </summary>
    IEnumerator BombAround()
    {
        monsterTrans.gameObject.SetActive(false);
        Collider[] col = Physics.OverlapSphere(monsterTrans.position, bombRange, obstacleLayer);

        for (int i = 0; i < col.Length; i++)
        {
            col[i].transform.SendMessageUpwards("OnHurt", bombDamage, SendMessageOptions.DontRequireReceiver);
            yield return 1;
        }

        MonsterManager.Instance.RemoveMonsterOutGround(self);
    }
}
