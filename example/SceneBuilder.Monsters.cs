using System;
using UnityEngine;

/// <summary>
/// The monsters' area: monster prefabs (melee, ranged with a bullet, a melee one that bombs
/// around when it dies) on the roads' plans, the boss that the game puts on each boss road, the
/// HP bar, the drop preview and MonsterDropManager; the host's monster printout and its missiles
/// at the boss.
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// Monsters of each road's plan: (monster id, x, z).
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, float[]> monsterPlans = new System.Collections.Generic.Dictionary<string, float[]>
    {
        { "Road_1_10", new float[] { 2, -2.5f, 55, 3, 2.5f, 75 } },
        { "Road_1_11", new float[] { 1, 0, 50, 2, 4, 80 } },
        { "Road_2_21", new float[] { 3, -4, 60 } },
    };

    static partial void AddMonsters(Stage stage, SceneParts parts)
    {
        if (stage == Stage.Player)
            parts.player.GetComponent<PlayerAttackCtrl>().hpBarPrefab = MakeHpBarPrefab();
        else if (stage == Stage.Managers)
        {
            HostMonsterTally.shown = HostMonsterTally.hits = HostMonsterTally.shots = 0;
            GameObject bullet = Engine.MakePrefab(new GameObject("MonsterBullet"));
            bullet.AddComponent<HostMonsterTally>().isShot = true;
            parts.spawn.monsterPrefabs = new GameObject[]
            {
                MakeMonster("Imp", 1, MonsterAttakType.近战, 6, null),
                MakeMonster("Archer", 2, MonsterAttakType.远程, 40, bullet),
                MakeMonster("Bomber", 3, MonsterAttakType.近战, 6, null),
            };
            parts.spawn.bossPrefabs = new GameObject[] { MakeBoss(Engine.MakePrefab(new GameObject("Boss4"))) };
            parts.managers.GetComponent<MusicManager>().monsterFeeExist = new AudioClip { name = "MonsterFeeExist" };
            parts.managers.AddComponent<MonsterDropManager>().DropItemShowPrefab = MakeDropShowPrefab();
        }
    }

    /// <summary>
    /// The plan's monsters as the editor saves them.
    /// </summary>
    static partial void PlanMonsters(string roadName, ObstacleGroup group)
    {
        float[] plan;
        if (!monsterPlans.TryGetValue(roadName, out plan))
            return;
        group.monsterInfoList = new MonsterFieldInfo[plan.Length / 3];
        for (int i = 0; i < plan.Length; i += 3)
            group.monsterInfoList[i / 3] = new MonsterFieldInfo { monsterID = (int)plan[i], localPosition = new Vector3(plan[i + 1], 0, plan[i + 2]) };
    }

    /// <summary>
    /// The model "Model" (hidden until the monster shows; a box on the Obstacle layer, the
    /// clips, MonsterAnimReceiver, the HP bar's and the drop preview's mounts) floats while idle
    /// and moves toward the player while chasing. Monster 3 bombs around when it dies.
    /// </summary>
    static GameObject MakeMonster(string name, int id, MonsterAttakType type, float attackDis, GameObject bullet)
    {
        GameObject root = Engine.MakePrefab(new GameObject(name));
        root.AddComponent<HostMonsterTally>();
        GameObject model = MonsterModel(root, 2);
        Animation anim = model.AddComponent<Animation>();
        AnimationClip[] clips = new AnimationClip[6];
        string[] names = { "Show", "Idle", "Move", "Hurt", "Die", "Attack" };
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = new AnimationClip { name = name + names[i], length = i == 5 ? 0.5f : 1f };
            anim.AddClip(clips[i], clips[i].name);
        }
        MonsterControl ctrl = root.AddComponent<MonsterControl>();
        ctrl.monsterID = id;
        ctrl.monsterTrans = model.transform;
        ctrl.anim = anim;
        ctrl.showAnims = new[] { clips[0] };
        ctrl.idleAnim = clips[1];
        ctrl.moveAnim = clips[2];
        ctrl.hurtAnim = clips[3];
        ctrl.dieAnim = clips[4];
        ctrl.attackDis = attackDis;
        ctrl.showAudio = ctrl.hurtAudio = ctrl.dieAudio = new AudioClip { name = name + "Sound" };
        ctrl.HPTrans = Child(model, "HP").transform;
        ctrl.DropItemShowPos = Child(model, "DropPos").transform;
        ctrl.DropItemShowPos.localPosition = ctrl.HPTrans.localPosition = new Vector3(0, 3, 0);
        ctrl.attackTip = Child(model, "AttackTip");
        ctrl.deadHideObj = Child(model, "Body");
        ctrl.DeadTip = Engine.MakePrefab(new GameObject("DeadTip"));
        ctrl.ExploreEffect = Engine.MakePrefab(new GameObject("Explode"));
        ctrl.ExploreEffectTrans = model.transform;
        if (id == 3)
        {
            ctrl.bombRange = 10;
            ctrl.bombDamage = 3;
        }
        ctrl.idleMoveComponent = root.AddComponent<MonsterIdleMoveComponent>();
        ctrl.attackMoveComponent = root.AddComponent<MonsterAttackMoveComponent>();
        SetMovers(ctrl.idleMoveComponent, ctrl.attackMoveComponent, model);
        MonsterAttack attack = root.AddComponent<MonsterAttack>();
        attack.attackType = type;
        attack.monsterAnim = anim;
        attack.attackAnim = clips[5];
        attack.idleAnim = clips[1];
        attack.bulletPrefab = bullet;
        ctrl.monsterAttack = attack;
        model.AddComponent<MonsterAnimReceiver>().monsterCtrl = ctrl;
        return root;
    }

    /// <summary>
    /// The boss (id 4) on root, at 60 along its road, tagged so that the road's pool strips it:
    /// its Animator's state table (ShowAnim, HurtAnim, DeadAnim...), 100 health, hits of 2 every
    /// two seconds within 15.
    /// </summary>
    static GameObject MakeBoss(GameObject root)
    {
        root.tag = "BossObstacle";
        root.transform.localPosition = new Vector3(0, 0, 60);
        root.AddComponent<HostMonsterTally>();
        GameObject model = MonsterModel(root, 4);
        Animator animator = model.AddComponent<Animator>();
        animator.SetDefaultState("Idle", "Idle", 1f);
        foreach (string state in new[] { "Show", "Idle", "Move", "Attack", "Hurt", "Dead" })
            animator.AddState(state + "AnimTrigger", state, state + "Anim", 1f);
        BossMonsterControl boss = root.AddComponent<BossMonsterControl>();
        boss.monsterID = 4;
        boss.health = 100;
        boss.attackDis = 15;
        boss.freezTime = 0.5f;
        boss.showAnimCount = 1;
        boss.monsterTrans = model.transform;
        boss.animator = animator;
        boss.DropItemShowPos = Child(model, "DropPos").transform;
        boss.idleMoveComponent = root.AddComponent<MonsterIdleMoveComponent>();
        boss.attackMoveComponent = root.AddComponent<MonsterAttackMoveComponent>();
        SetMovers(boss.idleMoveComponent, boss.attackMoveComponent, model);
        boss.monsterAttack = root.AddComponent<BossMonsterAttack>();
        boss.monsterAttack.attackRate = 0.5f;
        boss.monsterAttack.damage = 2;
        return root;
    }

    static GameObject MonsterModel(GameObject root, float size)
    {
        GameObject model = Child(root, "Model");
        model.layer = LayerMask.NameToLayer("Obstacle");
        BoxCollider box = model.AddComponent<BoxCollider>();
        box.center = new Vector3(0, size / 2, 0);
        box.size = Vector3.one * size;
        model.SetActive(false);
        return model;
    }

    /// <summary>
    /// Idle: floats in place; chase: moves toward the player at 6 a second.
    /// </summary>
    static void SetMovers(MonsterIdleMoveComponent idle, MonsterAttackMoveComponent chase, GameObject model)
    {
        idle.type = ObstacleMoveType.原地漂浮;
        idle.movableTrans = chase.movableTrans = model.transform;
        idle.waveObstacleAttribute = new WaveObstacleAttribute();
        chase.type = ObstacleMoveType.向目标移动;
        chase.move2TargetAttribute = new MoveToTargetAttribute { speed = 6 };
    }

    static GameObject MakeHpBarPrefab()
    {
        GameObject bar = Engine.MakePrefab(new GameObject("HPBar"));
        HPBarCtrl ctrl = bar.AddComponent<HPBarCtrl>();
        ctrl.bar = Child(bar, "Fill").transform;
        ctrl.renderer = ctrl.bar.gameObject.AddComponent<Renderer>();
        return bar;
    }

    /// <summary>
    /// The drop preview with an item prefab for each drop table name and its elegant-mode name.
    /// </summary>
    static GameObject MakeDropShowPrefab()
    {
        GameObject show = Engine.MakePrefab(new GameObject("MonsterDropItemShow"));
        string[] names = { "5yuan", "10yuan", "20yuan", "5zuanshi", "10zuanshi", "20zuanshi" };
        GameObject[] items = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            items[i] = Engine.MakePrefab(new GameObject(names[i]));
        show.AddComponent<MonsterDropItemShow>().DropItemPrefabs = items;
        return show;
    }

    /// <summary>
    /// Scene 1 runs the boss roads at speed 20 until a boss is beaten, then road 10, and again.
    /// </summary>
    public static void LeadToBoss()
    {
        GroundManager.Instance.mapRandom.mapContentArrList = new[] { Layout(1, Special(1, 20), Road(10, 1)) };
    }

    static float lastLife;
    static int lastKills;

    /// <summary>
    /// Prints the player's life and the kills as they change; while a boss is shown the UI fires
    /// a missile at it every 45 frames.
    /// </summary>
    public static void PlayMonsters(int frame)
    {
        PlayerControl player = PlayerControl.Instance;
        int kills = GameDataManager.getVali(G_DataType.CompareMonster);
        if (frame == 1)
            lastLife = player.life;
        if (player.life != lastLife || kills != lastKills)
            Console.WriteLine("[host] " + MonsterStatus());
        lastLife = player.life;
        lastKills = kills;
        BossMonsterControl boss = UnityEngine.Object.FindObjectOfType<BossMonsterControl>();
        if (boss != null && boss.monsterTrans.gameObject.activeInHierarchy && Master.IsGameRun && frame % 45 == 0)
        {
            ((RowingUIGameInterface)LTUIInterface.instance.gameInterface).UseMissile(Camera.main.WorldToScreenPoint(boss.monsterTrans.position + Vector3.up * 2));
            System.Collections.Generic.List<GameObject> pooledBosses;
            SpawnManager.Instance.objectDicPool.TryGetValue("Boss4", out pooledBosses);
            Console.WriteLine("[host] UI UseMissile on the boss: hits " + HostMonsterTally.hits + ", bosses back in the pool " + (pooledBosses != null ? pooledBosses.Count : 0));
        }
    }

    public static string MonsterStatus()
    {
        return "monsters shown " + HostMonsterTally.shown + ", hits " + HostMonsterTally.hits + ", bullets " + HostMonsterTally.shots
            + ", kills " + GameDataManager.getVali(G_DataType.CompareMonster) + ", on the ground " + MonsterManager.Instance.monsters.Count
            + ", item 2: " + ItemManager.instance.GetItem(2).Count + ", item 1502: " + ItemManager.instance.GetItem(1502).Count
            + ", player life " + PlayerControl.Instance.life + (PlayerControl.Instance.character.isDead ? " (dead)" : "");
    }
}

/// <summary>
/// The host's tally for its printout, not part of the game: monsters shown and the hits they
/// take; on a monster's bullet (a placeholder for its art), the shots, each gone after a second.
/// </summary>
public class HostMonsterTally : MonoBehaviour
{
    public static int shown, hits, shots;
    public bool isShot;

    void OnEnable()
    {
        if (isShot)
        {
            shots++;
            Destroy(gameObject, 1f);
        }
        else if (Master.IsGameRun)
            shown++;
    }

    void OnHurt(float damage)
    {
        hits++;
    }
}
