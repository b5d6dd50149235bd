using System;
using UnityEngine;

/// <summary>
/// The turret's parts: the ship under the player's container (a BulletEmitter with two guns, a
/// fire point per level in each, AirShipCtrl), the role's weapon, the bullet prefabs SpawnManager
/// pools, two targets on the road; the host's turret play in the endless run; the preview scene.
/// </summary>
public static partial class SceneBuilder
{
    public static AttackPointCtrl targetA, targetB;
    static GameObject ship, previewRoot;
    const int RideFrame = 30;

    static partial void AddTurret(Stage stage, SceneParts parts)
    {
        if (stage == Stage.Player)
        {
            Transform model = parts.player.transform.Find("Model");
            PlayerModelController modelCtrl = model.gameObject.AddComponent<PlayerModelController>();
            modelCtrl.weapon = Child(model.gameObject, "Weapon");
            modelCtrl.weapon.SetActive(false);

            PlayerContainer container = parts.player.transform.Find("PlayerContainer").GetComponent<PlayerContainer>();
            container.playerModelCtrl = modelCtrl;
            ship = Child(container.gameObject, "AirShip");
            ship.SetActive(false);
            container.bulletEmitter = MakeTurret(ship, false);
            AirShipCtrl shipCtrl = ship.AddComponent<AirShipCtrl>();
            shipCtrl.firePoints = new Transform[] { ship.transform.Find("Gun1"), ship.transform.Find("Gun2") };
            shipCtrl.weapons = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject weapon = Child(ship, "Weapon" + (i + 1));
                weapon.AddComponent<Renderer>();
                shipCtrl.weapons[i] = weapon.transform;
            }
        }
        else if (stage == Stage.Scene)
        {
            targetA = MakeTarget("TargetA", new Vector3(2.5f, 1, 120), 10);
            targetB = MakeTarget("TargetB", new Vector3(-2.5f, 1, 200), 80);
        }
    }

    /// <summary>
    /// A horizontal-turning hero turret on shipObj: guns Gun1/Gun2 with FirePoint1..5 (one per level),
    /// bullets Bullet1..5 (damage = level) at 3 + level shots a second per gun.
    /// </summary>
    static BulletEmitter MakeTurret(GameObject shipObj, bool isPreView)
    {
        BulletEmitter emitter = shipObj.AddComponent<BulletEmitter>();
        emitter.type = BulletEmitterType.水平旋转弹幕;
        emitter.isHero = true;
        emitter.isMain = true;
        emitter.isPreView = isPreView;
        emitter.shootSound = new AudioClip();
        emitter.emitterConfigs = new BulletEmitterConfig[2];
        GameObject[] bullets = new GameObject[BulletEmitterConfig.MaxLevel];
        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i] = Engine.MakePrefab(new GameObject("Bullet" + (i + 1)));
            bullets[i].AddComponent<Bullet>().damage = i + 1;
        }
        for (int g = 0; g < 2; g++)
        {
            GameObject gun = Child(shipObj, "Gun" + (g + 1));
            gun.transform.localPosition = new Vector3(g == 0 ? -1 : 1, 1.5f, 1);
            BulletEmitterConfig config = new BulletEmitterConfig();
            config.Allocate();
            for (int i = 0; i < BulletEmitterConfig.MaxLevel; i++)
            {
                config.firePoints[i] = Child(gun, "FirePoint" + (i + 1)).transform;
                config.bulletPrefabs[i] = bullets[i];
                config.showRates[i] = 4 + i;
            }
            emitter.emitterConfigs[g] = config;
        }
        return emitter;
    }

    /// <summary>
    /// A target that takes hits (AttackPointCtrl) on the Obstacle layer, beside the lanes, standing
    /// on the road.
    /// </summary>
    static AttackPointCtrl MakeTarget(string name, Vector3 position, float health)
    {
        GameObject target = new GameObject(name);
        target.layer = LayerMask.NameToLayer("Obstacle");
        target.transform.position = position;
        target.AddComponent<BoxCollider>().size = new Vector3(3, 2, 1);
        target.AddComponent<AudioSource>();
        AttackPointCtrl ctrl = target.AddComponent<AttackPointCtrl>();
        ctrl.animator = target.AddComponent<Animator>();
        ctrl.Init(null, health);
        return ctrl;
    }

    /// <summary>
    /// The host's turret play in the endless run, by frame: the UI's weapon calls, the ship's
    /// start animation ending (its animation event), and the pointer held on a target. Not in the
    /// tutorial run, which starts later.
    /// </summary>
    public static void PlayTurret(int frame)
    {
        RowingUIGameInterface ui = (RowingUIGameInterface)LTUIInterface.instance.gameInterface;
        if (ui == null || TutorialManager.Instance.IsTutorialByPlayerPrefs)
            return;
        PlayerControl player = PlayerControl.Instance;
        BulletEmitter emitter = player.playerContainer.bulletEmitter;
        if (frame == RideFrame)
        {
            ui.CallWeapon();
            Console.WriteLine("[host] UI CallWeapon: ship shown " + ship.activeSelf + ", turret level " + emitter.level
                + ", guns shown " + ship.transform.Find("Gun1").gameObject.activeSelf);
        }
        else if (frame == RideFrame + 30)
        {
            ship.SendMessage("OnStartAnimOver");
            Console.WriteLine("[host] ship start animation over: guns shown " + ship.transform.Find("Gun1").gameObject.activeSelf);
        }
        else if (frame == 110)
        {
            ui.UpGradeWeapon(2);
            Console.WriteLine("[host] UI UpGradeWeapon(2): level 2 fire point shown " + FirePointShown(emitter, 2));
        }
        else if (frame == 120 || frame == 133)
        {
            ui.SetFortShoot(frame == 133);
            Console.WriteLine("[host] UI SetFortShoot(" + (frame == 133) + "): turret locked " + emitter.isLockFire);
        }
        else if (frame == 160)
        {
            ui.UseSuperShield();
            Console.WriteLine("[host] UI UseSuperShield: shield " + player.attackCtrl.isShield);
        }
        else if (frame == 170)
        {
            ui.UseMissile(Camera.main.WorldToScreenPoint(targetB.transform.position));
            Console.WriteLine("[host] UI UseMissile on TargetB: health " + targetB.Health);
        }
        else if (frame == 175)
        {
            ui.UseSuperBomp();
            Console.WriteLine("[host] UI UseSuperBomp: monsters on the ground " + MonsterManager.Instance.monsters.Count);
        }
        else if (frame == 180 || frame == 190)
        {
            if (frame == 180)
                ui.TakeWeapon();
            else
                ui.PutDownWeapon();
            Console.WriteLine("[host] UI " + (frame == 180 ? "TakeWeapon" : "PutDownWeapon") + ": weapon shown " + player.playerContainer.playerModelCtrl.weapon.activeSelf);
        }
        else if (frame == 160 + 301)
            Console.WriteLine("[host] shield " + player.attackCtrl.isShield);
        for (int i = 0; i < holds.Length; i++)
            HoldOn(frame, i, i == 2 ? targetB : targetA);
    }

    /// <summary>
    /// The frames the pointer is held on a target (the second while the turret is locked) and the
    /// frame its result is printed, when the last bullets have flown; the batteries used when each
    /// began.
    /// </summary>
    static readonly int[][] holds = { new[] { 70, 100, 140 }, new[] { 121, 131, 140 }, new[] { 200, 240, 265 } };
    static readonly int[] usedBefore = new int[3];

    static bool FirePointShown(BulletEmitter emitter, int level)
    {
        return emitter.emitterConfigs[0].firePoints[level - 1].gameObject.activeSelf;
    }

    /// <summary>
    /// Holds the pointer on the target through hold i, then prints what the turret did.
    /// </summary>
    static void HoldOn(int frame, int i, AttackPointCtrl target)
    {
        int first = holds[i][0], last = holds[i][1];
        LTUIInterface ui = LTUIInterface.instance;
        if (frame == first)
            usedBefore[i] = ui.coinUseInDaLuanDou;
        if (frame >= first && frame <= last)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
            Input.SetMouseButton(0, true);
        }
        else if (frame == last + 1)
            Input.SetMouseButton(0, false);
        else if (frame == holds[i][2])
            Console.WriteLine("[host] pointer held on " + target.name + " in frames " + first + "-" + last
                + (i == 1 ? " (turret locked)" : "") + ": bullets " + (ui.coinUseInDaLuanDou - usedBefore[i]) / 10 + ", batteries left " + ItemManager.instance.GetItem(2).Count
                + ", " + target.name + " health " + target.Health + ", ship heading "
                + PlayerControl.Instance.playerContainer.transform.eulerAngles.y.ToString("F0") + ", purchase panel "
                + UIManager.instance.shownPanels.Contains("BuyMonsterModelCoinPanel"));
    }

    /// <summary>
    /// The weapon preview scene: the turret on a ship with the hero's seat, its camera, the hero
    /// model prefab (RoleManager) and PreViewBatteryController.
    /// </summary>
    public static void BuildPreview()
    {
        ResetGameState();
        GameObject hero = Engine.MakePrefab(new GameObject("Hero0"));
        Child(hero, "Model").AddComponent<Animator>();
        new GameObject("RoleManager").AddComponent<RoleManager>().roleModels = new GameObject[] { hero };

        previewRoot = new GameObject("Preview");
        GameObject previewShip = Child(previewRoot, "Ship");
        previewShip.transform.position = new Vector3(0, 0, -20);
        BulletEmitter emitter = MakeTurret(previewShip, true);
        GameObject camera = new GameObject("PreviewCamera");
        camera.transform.position = new Vector3(0, 10, -35);
        camera.transform.LookAt(previewShip.transform);

        GameObject control = new GameObject("PreViewBattery");
        control.SetActive(false);
        PreViewBatteryController preview = control.AddComponent<PreViewBatteryController>();
        preview.bulletEmitter = emitter;
        preview.model = previewShip;
        preview.playerPos = Child(previewShip, "PlayerPos").transform;
        preview.cam = camera.AddComponent<Camera>();
        control.SetActive(true);
    }

    /// <summary>
    /// The UI asks for the level 3 turret with role 0, then a touch up and to the right of the
    /// ship; a line a second of what the preview shows.
    /// </summary>
    public static void RunPreview(int frames)
    {
        RowingUIGameInterface ui = new RowingUIGameInterface();
        BulletEmitter emitter = PreViewBatteryController.instance.bulletEmitter;
        Run(frames, frame =>
        {
            if (frame == 1)
            {
                ui.PreViewWeapon(3, 0);
                Transform seat = PreViewBatteryController.instance.playerPos;
                Console.WriteLine("[host] UI PreViewWeapon(3, 0): level 3 fire point shown " + FirePointShown(emitter, 3)
                    + ", hero " + seat.GetChild(0).name + " trigger AttackOnDriver "
                    + seat.GetComponentInChildren<Animator>().GetBool("AttackOnDriver"));
            }
            else if (frame == 90)
            {
                Input.mousePosition = new Vector3(1000, 600, 0);
                Input.SetMouseButton(0, true);
                Console.WriteLine("[host] touch at " + Input.mousePosition);
            }
            if (frame % 30 == 0)
                Console.WriteLine("[host] t=" + Time.time.ToString("F1") + "s bullets in flight " + (previewRoot.transform.childCount - 1)
                    + ", turret yaw " + emitter.transform.localEulerAngles.y.ToString("F0") + (previewRoot.transform.childCount > 1
                    ? ", newest bullet heading " + previewRoot.transform.GetChild(previewRoot.transform.childCount - 1).forward : ""));
        });
    }
}
