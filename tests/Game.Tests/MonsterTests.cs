/*
 * Runs monsters, the boss, their drops and player damage in the endless scene, moving time with
 * Step and StepUntil and checking the state afterwards. State reads each monster's private stats
 * field by reflection and compares its text against names such as "攻击". Spawn places a pooled
 * monster in front of a player who does not move, and Missile fires the UI missile at it; together
 * they are how most tests reach and finish a monster. Drop checks go through Roll, which sets the
 * held item counts in PlayerPrefs, runs Init again and reads the drop it picked. Every test starts
 * by building the endless scene.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Monsters and the boss, their drops, and the player getting hurt.
/// </summary>
public class MonsterTests : TestScene
{
    static RowingUIGameInterface UI
    {
        // The cast throws InvalidCastException if the scene's game interface is of another type.
        get { return (RowingUIGameInterface)LTUIInterface.instance.gameInterface; }
    }

    static PlayerControl Player
    {
        get { return PlayerControl.Instance; }
    }

    static int Kills
    {
        // The tests expect this counter to rise by one for each monster or boss the player kills,
        // and not again for further hits on a dead one.
        get { return GameDataManager.getVali(G_DataType.CompareMonster); }
    }

    static string State(MonoBehaviour monster)
    {
        // GetField with these flags finds a private field only if it is declared on the runtime
        // type itself, so a private stats field inherited from a base class is not found and
        // GetValue then throws. The state is compared as its ToString text.
        return monster.GetType().GetField("stats", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monster).ToString();
    }

    static MonsterControl OnGround(string name)
    {
        // Find returns the first listed transform with that exact name, and null when none is on
        // the ground.
        Transform monster = MonsterManager.Instance.monsters.Find(m => m.name == name);
        return monster != null ? monster.GetComponent<MonsterControl>() : null;
    }

    /// <summary>
    /// A monster from the spawn list shown as ObstacleGroup shows one, ahead of the player, who
    /// stands still.
    /// </summary>
    static MonsterControl Spawn(int id, float ahead)
    {
        // Disabling PlayerControl keeps the player still, so ahead stays the real distance while
        // the monster goes through its states.
        Player.enabled = false;
        GameObject obj = SpawnManager.Instance.GetSpawnObject(SpawnType.怪物, id);
        obj.transform.position = Player.trans.position + Vector3.forward * ahead;
        obj.SetActive(true);
        MonsterControl monster = obj.GetComponent<MonsterControl>();
        // Init is given no generator and 0 as its third argument; the boss test shows that this
        // argument scales health.
        monster.Init(null, null, 0);
        // Registering the monster lets OnGround and the monster list assertions see it.
        MonsterManager.Instance.AddMonsterInGround(obj.transform);
        return monster;
    }

    static void Missile(Transform at)
    {
        // Aiming one unit above the transform puts the screen point on the body rather than at its
        // feet.
        UI.UseMissile(Camera.main.WorldToScreenPoint(at.position + Vector3.up));
    }

    [Fact]
    public void PlanMonstersShowByDistanceChaseAttackAndGoBackToThePool()
    {
        StartEndless();
        // The Archer and the Bomber come from the first road's plan, so they appear only once the
        // player gets near.
        StepUntil(() => OnGround("Archer") != null && OnGround("Bomber") != null, 300);
        MonsterControl archer = OnGround("Archer"), bomber = OnGround("Bomber");
        Assert.Equal(new Vector3(-2.5f, 0, 155), archer.transform.position);
        // A planned monster starts in "无" with its model hidden until the player comes within
        // range.
        Assert.Equal("无", State(archer));
        Assert.False(archer.monsterTrans.gameObject.activeSelf);
        StepUntil(() => State(archer) == "出场", 100);
        Assert.True(archer.anim.IsPlaying("ArcherShow"));
        StepUntil(() => State(archer) == "攻击", 100);
        StepUntil(() => GameObject.Find("MonsterBullet(Clone)") != null, 40);
        Vector3 aim = (Player.trans.position - archer.transform.position).normalized;
        // A dot product above 0.99 keeps the bullet within about 8 degrees of the line from the
        // archer to the player.
        Assert.True(Vector3.Dot(GameObject.Find("MonsterBullet(Clone)").transform.forward, aim) > 0.99f);

        float life = Player.life;
        StepUntil(() => State(bomber) == "攻击", 200);
        StepUntil(() => Player.life < life, 30);
        Assert.Equal(life - 1, Player.life);
        // Life is checked again after the bomber disappears, so its explosion must cost exactly
        // one life in total.
        StepUntil(() => !bomber.gameObject.activeSelf, 60);
        Assert.Equal(life - 1, Player.life);
        // No kill is counted, because the bomber removed itself instead of being killed by the
        // player.
        Assert.Equal(0, Kills);
        Assert.Equal(-1, MonsterManager.Instance.monsters.IndexOf(bomber.transform));
        Assert.Contains(bomber.gameObject, SpawnManager.Instance.objectDicPool["Bomber"]);
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void HitsCountOnlyInFightingStatesFreezeAndShowTheHpBarUntilDeath()
    {
        StartEndless();
        MonsterControl imp = Spawn(1, 20);
        // Hits during "出场" change neither the state nor the HP bar.
        imp.SendMessage("OnHurt", 1f);
        Step();
        Assert.Equal("出场", State(imp));
        imp.SendMessage("OnHurt", 1f);
        Assert.Null(imp.HPBar);
        StepUntil(() => State(imp) == "追踪目标", 60);

        // Only from a fighting state such as "追踪目标" does a hit count, moving the imp to "受伤" and
        // creating the HP bar under HPTrans.
        imp.SendMessage("OnHurt", 1f);
        Assert.Equal("受伤", State(imp));
        Assert.Same(imp.HPTrans, imp.HPBar.transform.parent);
        Step(10);
        Assert.Contains(MusicManager.instance.audio.playedClips, c => c.name == "ImpSound");
        StepUntil(() => State(imp) == "追踪目标", 10);
        imp.SendMessage("OnHurt", 1f);
        Step();
        // The shader fill has to show that some of the health, but not all of it, is gone after
        // two counted hits.
        float fill = imp.HPBar.bar.GetComponent<Renderer>().material.GetFloat("_FillAmount");
        Assert.InRange(fill, 0.34f, 0.66f);

        GameObject bar = imp.HPBar.gameObject;
        // This is the third counted hit, and it kills the imp: it counts one kill, spawns the
        // explosion and switches off the collider.
        imp.SendMessage("OnHurt", 1f);
        Assert.Equal("死亡", State(imp));
        Assert.Equal(1, Kills);
        Assert.NotNull(GameObject.Find("Explode(Clone)"));
        Assert.False(imp.monsterTrans.collider.enabled);
        // A hit on a dead monster must not count a second kill.
        imp.SendMessage("OnHurt", 1f);
        Assert.Equal(1, Kills);
        // The HP bar is hidden first while the imp itself stays active, then the imp is removed,
        // and the bar becomes the next one PlayerAttackCtrl hands out.
        StepUntil(() => !bar.activeSelf, 20);
        Assert.True(imp.gameObject.activeSelf);
        StepUntil(() => !imp.gameObject.activeSelf, 20);
        Assert.Empty(MonsterManager.Instance.monsters);
        Assert.Same(bar, PlayerAttackCtrl.Instance.GetHpBar());
    }

    [Fact]
    public void RunningBackFlipsTheDistanceTestsAndTheDropModeNeverChasesNorFreezes()
    {
        // GE_IsGuide -2 selects the drop mode, in which monsters go to "待机" instead of chasing.
        PlayerPrefs.SetInt("GE_IsGuide", -2);
        StartEndless();
        // With isRunBack the distance test is flipped, so the monster 80 ahead shows while the one
        // 20 ahead stays in "无".
        Player.character.isRunBack = true;
        MonsterControl near = Spawn(1, 20), far = Spawn(2, 80);
        Step();
        Assert.Equal("无", State(near));
        Assert.Equal("出场", State(far));
        Step(90);
        Assert.Equal("待机", State(far));
        Assert.Equal(10, far.GetDropInfo().Nums);

        Missile(far.monsterTrans);
        Assert.Equal("死亡", State(far));
        // Killing the monster with one missile pays the 10 of item 2 that GetDropInfo reported.
        Assert.Equal(10, ItemManager.instance.GetItem(2).Count);
    }

    [Fact]
    public void TheBomberHurtsTargetsAroundOnePerFrameThenGoesBack()
    {
        StartEndless();
        MonsterControl bomber = Spawn(3, 20);
        StepUntil(() => State(bomber) == "追踪目标", 90);
        int destroyed = 0;
        List<AttackPointCtrl> targets = new List<AttackPointCtrl>();
        foreach (float x in new[] { -3f, 3f })
        {
            GameObject obj = new GameObject("Target");
            obj.layer = LayerMask.NameToLayer("Obstacle");
            obj.transform.position = bomber.monsterTrans.position + new Vector3(x, 0, 0);
            obj.AddComponent<BoxCollider>();
            obj.AddComponent<AudioSource>();
            // Each target is an AttackPointCtrl on the Obstacle layer, 3 units to either side of
            // the bomber's body, with health 2 and a callback that counts destructions.
            AttackPointCtrl target = obj.AddComponent<AttackPointCtrl>();
            target.animator = obj.AddComponent<Animator>();
            target.Init(() => destroyed++, 2);
            targets.Add(target);
        }

        bomber.SendMessage("OnHurt", 5f);
        StepUntil(() => State(bomber) == "回收资源", 40);
        // The explosion handles one target per frame, so the second target is destroyed one Step
        // later.
        Assert.Equal(1, destroyed);
        Step();
        Assert.Equal(2, destroyed);
        Assert.All(targets, t => Assert.Equal(-1f, t.Health));
        // Hitting a target that is already destroyed must not run its callback again.
        targets[0].OnHurt(3);
        Assert.Equal(2, destroyed);
        // The bomber stays active for one more frame after "回收资源" and is gone after the next Step.
        Assert.True(bomber.gameObject.activeSelf);
        Step();
        Assert.False(bomber.gameObject.activeSelf);
    }

    [Fact]
    public void HitsComeOffLifeUnlessShieldedOrInvincibleTheTowerFirstAndDeathUntilResurrection()
    {
        StartEndless();
        int deaths = 0, revivals = 0;
        System.Action<object, GameEvent> onDie = (s, e) => deaths++, onRevive = (s, e) => revivals++;
        GameEventDispatcher.addEventListener(CharacterDieEvent.Name, onDie);
        GameEventDispatcher.addEventListener(CharacterResurrectionEvent.Name, onRevive);
        MonsterControl imp = Spawn(1, 5);
        // The imp 5 ahead takes the first life, 10 down to 9, and no second hit lands within the
        // next 20 frames.
        StepUntil(() => Player.life == 9, 150);
        Step(20);
        Assert.Equal(9, Player.life);
        UI.UseSuperShield();
        Step(30);
        // DoAttack is called directly so the hit lands at once, and the super shield absorbs it.
        imp.monsterTrans.GetComponent<MonsterAnimReceiver>().DoAttack(1);
        Assert.Equal(9, Player.life);
        Player.attackCtrl.isShield = false;
        DefenseTowerCtrl tower = new GameObject("Tower").AddComponent<DefenseTowerCtrl>();
        // With the shield off, a tower with 1 health takes the next hit in place of the player and
        // ends at 0. Only the hit after that costs a life.
        tower.health = 1;
        Player.attackCtrl.defenseTowerCtrl = tower;
        Step(30);
        Assert.Equal(0f, tower.health);
        Assert.Equal(9, Player.life);
        Step(30);
        Assert.Equal(8, Player.life);
        Player.character.isInvicinble = true;
        Step(30);
        Assert.Equal(8, Player.life);
        Player.character.isInvicinble = false;

        // At 1 life a hit kills the player: the state becomes Die, one die event fires and
        // DeadTrigger is set.
        Player.life = 1;
        imp.monsterTrans.GetComponent<MonsterAnimReceiver>().DoAttack(1);
        Assert.True(Player.character.isDead);
        Assert.Equal(GameState.Die, Master.GameState);
        Assert.Equal(1, deaths);
        Assert.True(Player.playerAnimCtrl.animator.GetBool("DeadTrigger"));
        // A further hurt event while dead leaves life at 0 and does not take it below zero.
        GameEventDispatcher.dispatcherEvent(null, new CharacterGetHurtEvent(1));
        Assert.Equal(0, Player.life);
        // ResumeGame does not leave the Die state; only Resurrection does, giving back 10 life and
        // firing one revive event.
        UI.ResumeGame();
        Assert.Equal(GameState.Die, Master.GameState);

        UI.Resurrection();
        Assert.Equal(10, Player.life);
        Assert.False(Player.character.isDead);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Equal(1, revivals);
        // The listeners are removed so that later tests do not keep incrementing these counters.
        GameEventDispatcher.removeEventListener(CharacterDieEvent.Name, onDie);
        GameEventDispatcher.removeEventListener(CharacterResurrectionEvent.Name, onRevive);
    }

    [Fact]
    public void TheBossShowsFightsAndDiesByItsAnimatorStatesAndLoopsScaleItsHealth()
    {
        PlayerPrefs.SetInt("LEVEL", 1);
        SceneBuilder.BuildEndless();
        SceneBuilder.LeadToBoss();
        BossMonsterControl boss = null;
        // The assignment inside the lambda keeps the found boss. StepUntil polls for up to 600
        // frames for it to exist and reach "出场".
        StepUntil(() => (boss = Object.FindObjectOfType<BossMonsterControl>()) != null && State(boss) == "出场", 600);
        Step();
        Assert.True(boss.animator.GetCurrentAnimatorStateInfo(0).IsTag("ShowAnim"));
        float life = Player.life;
        StepUntil(() => State(boss) == "攻击", 100);
        // One boss attack costs 2 life.
        StepUntil(() => Player.life == life - 2, 30);

        Missile(boss.monsterTrans);
        Step();
        Assert.Equal("受伤", State(boss));
        Assert.True(boss.animator.GetCurrentAnimatorStateInfo(0).IsTag("HurtAnim"));
        Assert.True(boss.HPBar.gameObject.activeSelf);
        // The first missile puts the boss in "受伤" with the HurtAnim tag, and the second kills it
        // within two frames.
        Missile(boss.monsterTrans);
        Step(2);
        Assert.True(boss.animator.GetCurrentAnimatorStateInfo(0).IsTag("DeadAnim"));
        StepUntil(() => !boss.gameObject.activeSelf, 40);
        Assert.Contains(boss.gameObject, SpawnManager.Instance.objectDicPool["Boss4"]);

        BossMonsterControl again = SpawnManager.Instance.GetBossObject(1).GetComponent<BossMonsterControl>();
        // Worked example: health 10 with 5 as the third argument gives 25, while the attack force
        // of 3 is used unscaled as the damage.
        again.Init(new MonsterGenerator { health = 10, attackforce = 3 }, null, 5);
        Assert.Equal(25f, again.health);
        Assert.Equal(3f, again.monsterAttack.damage);
    }

    [Fact]
    public void AMonsterKilledOnOneRoadAndReusedOnTheNextStaysThereWhenTheFirstIsPutAway()
    {
        StartEndless();
        StepUntil(() => OnGround("Archer") != null && State(OnGround("Archer")) == "攻击", 200);
        MonsterControl archer = OnGround("Archer");
        // The archer's great-grandparent is the road; after it is reused, its group hangs under a
        // different road.
        GameObject road = archer.transform.parent.parent.parent.gameObject;
        archer.SendMessage("OnHurt", 5f);
        StepUntil(() => !archer.gameObject.activeSelf, 60);
        StepUntil(() => archer.gameObject.activeSelf, 200);
        Transform group = archer.transform.parent;
        Assert.NotSame(road, group.parent.parent.gameObject);
        // When the first road goes back to AssetManager's list, the reused archer must stay active
        // under its new group and on the monster list, and must not be put back in the Archer
        // pool.
        StepUntil(() => AssetManager.Instance.dicArrys["Road_1_10"].Contains(road), 300);
        Assert.True(archer.gameObject.activeSelf);
        Assert.Same(group, archer.transform.parent);
        Assert.Contains(archer.transform, MonsterManager.Instance.monsters);
        Assert.DoesNotContain(archer.gameObject, SpawnManager.Instance.objectDicPool["Archer"]);
    }

    /// <summary>
    /// The boss on the newest road, once shown, takes two missiles; in the drop mode it stands
    /// still.
    /// </summary>
    static BossMonsterControl BeatBossAhead()
    {
        // The boss is looked up under newMap, the newest road, and gets up to 900 frames to reach
        // "待机".
        BossMonsterControl boss = GroundManager.Instance.newMap.GetComponentInChildren<BossMonsterControl>();
        StepUntil(() => State(boss) == "待机", 900);
        Missile(boss.monsterTrans);
        Missile(boss.monsterTrans);
        return boss;
    }

    [Fact]
    public void EachBossRoadGetsTheScenesBossWhoseDeathCountsPaysAndLetsTheLayoutGoOn()
    {
        PlayerPrefs.SetInt("LEVEL", 1);
        PlayerPrefs.SetInt("GE_IsGuide", -2);
        SceneBuilder.BuildEndless();
        SceneBuilder.LeadToBoss();
        StepUntil(() => GroundManager.Instance.newMap != null, 300);
        BossMonsterControl boss = BeatBossAhead();
        Assert.Equal("Boss4", boss.name);
        Assert.Equal(new Vector3(0, 0, 160), boss.transform.position);
        Assert.Equal(1, Kills);
        Assert.Equal(20, ItemManager.instance.GetItem(1502).Count);
        // Setting the held count back to 0 means the cap on paid drops, which counts what is
        // already held, cannot block the next boss's 20.
        PlayerPrefs.SetInt("Item1502", 0);
        // Passing Road_1_10 and then reaching Road_1_667 brings the next boss road, and the same
        // pooled boss object comes back.
        StepUntil(() => GroundManager.Instance.newMap.name == "Road_1_10", 600);
        StepUntil(() => GroundManager.Instance.newMap.name == "Road_1_667", 150);
        boss.bombRange = 10;
        Assert.Same(boss, BeatBossAhead());
        Assert.Equal(2, Kills);
        Assert.Contains(boss.transform, MonsterManager.Instance.monsters);
        Assert.DoesNotContain(MonsterManager.Instance.monsters, m => m == null);
        int inScene = MonsterDropManager.instance.rmbNumInScene;
        // When the boss leaves the monster list, its 20 paid items are taken off rmbNumInScene.
        StepUntil(() => !MonsterManager.Instance.monsters.Contains(boss.transform), 100);
        Assert.Equal(inScene - 20, MonsterDropManager.instance.rmbNumInScene);

        boss.bombRange = 0;
        // With no bomb range and no preview position, the kill still pays 20, but rmbNumInScene
        // does not change when the boss is removed.
        boss.DropItemShowPos = null;
        PlayerPrefs.SetInt("Item1502", 0);
        StepUntil(() => GroundManager.Instance.newMap.name == "Road_1_10", 600);
        StepUntil(() => GroundManager.Instance.newMap.name == "Road_1_667", 150);
        Assert.Same(boss, BeatBossAhead());
        Assert.Equal(20, ItemManager.instance.GetItem(1502).Count);
        inScene = MonsterDropManager.instance.rmbNumInScene;
        StepUntil(() => !MonsterManager.Instance.monsters.Contains(boss.transform), 100);
        Assert.Equal(inScene, MonsterDropManager.instance.rmbNumInScene);
    }

    [Fact]
    public void DropsArePickedByWeightAmongEntriesUnlockedByLoops()
    {
        StartEndless();
        MonsterDropManager drops = MonsterDropManager.instance;
        int paid = 0;
        for (int i = 0; i < 400; i++)
        {
            if (drops.GetDropItemConfig(1, 0).ItemId == 1502)
                paid++;
            Assert.Equal(2, drops.GetDropItemConfig(2, 0).ItemId);
        }
        // For monster 1 at the zeroth loop the paid item comes up about one time in four, so 400
        // picks should give about 100; the range allows 75 to 125.
        Assert.InRange(paid, 75, 125);
        bool unlocked = false;
        for (int i = 0; i < 40; i++)
            unlocked |= drops.GetDropItemConfig(2, 1).ItemId == 1502;
        Assert.True(unlocked);
        // An id with no drop entries throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => drops.GetDropItemConfig(9, 0));
    }

    /// <summary>
    /// The drop monster id rolls at spawn in the drop mode with the counts held.
    /// </summary>
    static MonsterDropItemConfig Roll(MonsterControl monster, int id, int held)
    {
        PlayerPrefs.SetInt("Item1502", held);
        PlayerPrefs.SetInt("Item1505", held);
        // rmbNumInScene is reset so that paid items from earlier rolls in the same test do not
        // count toward the cap.
        MonsterDropManager.instance.rmbNumInScene = 0;
        monster.monsterID = id;
        monster.Init(null, null, 0);
        return monster.GetDropInfo();
    }

    static bool Kept(MonsterControl monster, int id, int held)
    {
        return Roll(monster, id, held).ItemId == 1502;
    }

    /// <summary>
    /// Whether monster 1's paid drop (one pick in four) is ever kept in 16 spawns with held, and
    /// in 16 with held + 1.
    /// </summary>
    static bool[] KeptEver(MonsterControl monster, int held)
    {
        bool[] kept = new bool[2];
        for (int i = 0; i < 32; i++)
            kept[i % 2] |= Kept(monster, 1, held + i % 2);
        return kept;
    }

    [Fact]
    public void PaidDropsAreCappedByTheModeAndPaidOnDeath()
    {
        PlayerPrefs.SetInt("GE_IsGuide", -2);
        StartEndless();
        MonsterControl imp = Spawn(1, 30);
        SpecialMonsterGeneratorManager prize = SpecialMonsterGeneratorManager.instance;
        prize.isAsking = false;
        // For monster 4 the paid drop is kept up to 29 held and refused from 30. Keeping it adds
        // 20 to rmbNumInScene and plays MonsterFeeExist.
        Assert.True(Kept(imp, 4, 29));
        Assert.Equal(20, MonsterDropManager.instance.rmbNumInScene);
        Assert.Contains(MusicManager.instance.audio.playedClips, c => c.name == "MonsterFeeExist");
        Step(2);
        Transform show = imp.DropItemShowPos.Find("MonsterDropItemShow(Clone)");
        Assert.NotNull(show.Find("20yuan(Clone)"));
        // The preview of the drop turns to face the camera.
        Assert.True(Vector3.Dot(show.forward, (Camera.main.transform.position - show.position).normalized) > 0.99f);
        Assert.False(Kept(imp, 4, 30));
        Assert.False(Kept(imp, 4, 64));
        Assert.False(prize.isAsking);
        // At 65 held the drop shrinks to 5 and turns on the prize's asking flag.
        Assert.Equal(5, Roll(imp, 4, 65).Nums);
        Assert.True(prize.isAsking);
        Assert.False(Kept(imp, 4, 80));
        // For monster 1 the cap is higher: kept at 64 held, refused at 65.
        Assert.Equal(new[] { true, false }, KeptEver(imp, 64));

        // The monster's health rises with the amount held: 4 at 0 held and 8 at 10 held.
        Assert.True(Kept(imp, 4, 0));
        Assert.Equal(4f, imp.health);
        Assert.True(Kept(imp, 4, 10));
        Assert.Equal(8f, imp.health);
        StepUntil(() => State(imp) == "待机", 60);
        Missile(imp.monsterTrans);
        // Worked example: 10 held plus the 20 paid on death gives 30.
        Assert.Equal(30, ItemManager.instance.GetItem(1502).Count);
        Step(40);
        Assert.Equal(0, MonsterDropManager.instance.rmbNumInScene);

        // With MonsterModelType 1 the paid item becomes 1505 and the preview changes, the imp
        // starts with 3 health, and monster 1's cap moves to 75.
        PlayerPrefs.SetInt("MonsterModelType", 1);
        imp = Spawn(1, 30);
        Assert.Equal(3f, imp.health);
        Assert.True(Kept(imp, 4, 29));
        Step();
        Assert.NotNull(imp.DropItemShowPos.Find("MonsterDropItemShow(Clone)/20zuanshi(Clone)"));
        Assert.False(Kept(imp, 4, 30));
        Assert.Equal(new[] { true, false }, KeptEver(imp, 74));
        Assert.True(Kept(imp, 4, 0));
        StepUntil(() => State(imp) == "待机", 60);
        Missile(imp.monsterTrans);
        Assert.Equal(20, ItemManager.instance.GetItem(1505).Count);
        Step(40);
        Assert.Equal(0, MonsterDropManager.instance.rmbNumInScene);

        imp = Spawn(2, 30);
        // Without a preview position, and for the bomber, rmbNumInScene still returns to 0 after
        // the kill.
        imp.DropItemShowPos = null;
        Assert.True(Kept(imp, 4, 0));
        StepUntil(() => State(imp) == "待机", 60);
        Missile(imp.monsterTrans);
        Step(40);
        Assert.Equal(0, MonsterDropManager.instance.rmbNumInScene);
        MonsterControl bomber = Spawn(3, 30);
        Assert.True(Kept(bomber, 4, 0));
        StepUntil(() => State(bomber) == "待机", 60);
        Missile(bomber.monsterTrans);
        StepUntil(() => !bomber.gameObject.activeSelf, 60);
        Assert.Equal(0, MonsterDropManager.instance.rmbNumInScene);
    }

    [Fact]
    public void MonsterThreeDropsAnOwnedItemOnceAndItemTwoWithoutAPreviewPaysSixtyToOneTwentyPercent()
    {
        PlayerPrefs.SetInt("GE_IsGuide", -2);
        StartEndless();
        MonsterControl bomber = Spawn(3, 30);
        // The bomber's first drop is item 101, paid once; its next spawn switches to 25 of item 2.
        Assert.Equal(101, bomber.GetDropInfo().ItemId);
        StepUntil(() => State(bomber) == "待机", 60);
        Missile(bomber.monsterTrans);
        Assert.Equal(1, ItemManager.instance.GetItem(101).Count);

        StepUntil(() => !bomber.gameObject.activeSelf, 60);
        bomber = Spawn(3, 30);
        Assert.Equal(2, bomber.GetDropInfo().ItemId);
        Assert.Equal(25, bomber.GetDropInfo().Nums);
        StepUntil(() => State(bomber) == "待机", 60);
        Missile(bomber.monsterTrans);
        // The 25 shown is not paid exactly: the count lands between 15 and 29.
        Assert.InRange(ItemManager.instance.GetItem(2).Count, 15, 29);
    }
}
