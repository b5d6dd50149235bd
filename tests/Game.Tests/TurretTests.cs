/*
 * Exercises the ship turret (BulletEmitter) in the endless scene through the UI's weapon calls.
 * Ride saves a TestGun value and a battery count before the scene starts, lets a test change the
 * emitter as in the Inspector, and then calls the weapon. Hold feeds pointer positions frame by
 * frame. Shots are counted from the coins the UI records as spent at 10 each, so any change to
 * that cost changes every shot count. The last test builds a separate preview scene around
 * PreViewBatteryController.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The ship's turret: riding, firing by type, upgrades, the UI's weapon calls and the preview.
/// </summary>
public class TurretTests : TestScene
{
    static RowingUIGameInterface UI
    {
        get { return (RowingUIGameInterface)LTUIInterface.instance.gameInterface; }
    }

    static BulletEmitter Emitter
    {
        get { return PlayerControl.Instance.playerContainer.bulletEmitter; }
    }

    /// <summary>
    /// The endless scene with the ship ridden; setup may change the turret as in the Inspector
    /// first. Shots cost batteries (10 each) so they can be counted.
    /// </summary>
    BulletEmitter Ride(System.Action<BulletEmitter> setup = null, int batteries = 1000)
    {
        // Both values are saved before the scene is built. Item2 holds the batteries, and TestGun
        // is later set to 0 to stop shots from using them.
        PlayerPrefs.SetInt("TestGun", -2);
        PlayerPrefs.SetInt("Item2", batteries);
        StartEndless();
        if (setup != null)
            setup(Emitter);
        UI.CallWeapon();
        Step();
        return Emitter;
    }

    static int Shots
    {
        // Integer division: 25 spent reads as 2 shots.
        get { return LTUIInterface.instance.coinUseInDaLuanDou / 10; }
    }

    /// <summary>
    /// Holds the pointer on a world point (or a screen point) for the frames, then lets go.
    /// </summary>
    static void Hold(int frames, Transform on, Vector3 screen = default)
    {
        for (int i = 0; i < frames; i++)
        {
            // The world point is projected each frame so the pointer stays on the target; without
            // a transform, the screen point is used as given.
            Input.mousePosition = on != null ? Camera.main.WorldToScreenPoint(on.position) : screen;
            Input.SetMouseButton(0, true);
            Step();
        }
        Input.SetMouseButton(0, false);
    }

    static bool Shown(BulletEmitter emitter, int level)
    {
        // Level n is shown when fire point n - 1 of the first config is active.
        return emitter.emitterConfigs[0].firePoints[level - 1].gameObject.activeSelf;
    }

    [Fact]
    public void CallWeaponRidesTheShipAtTheSavedLevelAndLetsTheGameResume()
    {
        PlayerPrefs.SetInt("ShipLevel", 3);
        StartEndless();
        Transform gun = Emitter.transform.Find("Gun1");
        Assert.False(Emitter.gameObject.activeSelf);
        // With the summon button showing, resume is refused until the weapon is called.
        PlayerControl.Instance.attackCtrl.isShowSummonBtn = true;
        Master.GameState = GameState.Pause;
        UI.ResumeGame();
        Assert.Equal(GameState.Pause, Master.GameState);

        UI.CallWeapon();
        Assert.True(Emitter.gameObject.activeSelf);
        Assert.True(PlayerControl.Instance.playerAnimCtrl.animator.GetBool("IsRideShip"));
        Assert.Equal(3, Emitter.level);
        Assert.True(Shown(Emitter, 3));
        Assert.False(Shown(Emitter, 1));
        // Gun1 stays hidden until OnStartAnimOver, which also turns off Weapon1's renderer.
        Assert.False(gun.gameObject.activeSelf);
        UI.ResumeGame();
        Assert.Equal(GameState.Running, Master.GameState);

        Emitter.SendMessage("OnStartAnimOver");
        Assert.True(gun.gameObject.activeSelf);
        Assert.False(Emitter.transform.Find("Weapon1").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void HeldPointerTurnsTheShipAndFiresPooledBullets()
    {
        BulletEmitter emitter = Ride();
        AttackPointCtrl target = SceneBuilder.targetA;
        Hold(30, target.transform);
        int shots = Shots;
        // 30 frames held on target A give 8 to 10 shots and a heading of 1 to 4 degrees.
        Assert.InRange(shots, 8, 10);
        float heading = PlayerControl.Instance.playerContainer.transform.eulerAngles.y;
        Assert.InRange(heading, 1f, 4f);

        // After release, 90 more frames still add 4 to 6 shots, and the Bullet1 pool holds one
        // bullet per shot.
        Step(90);
        Assert.InRange(Shots - shots, 4, 6);
        Assert.Equal(Shots, SpawnManager.Instance.objectDicPool["Bullet1"].Count);

        int sounds = emitter.GetComponent<AudioSource>().playedClips.Count;
        // Without a MusicManager, the shot sound still plays on the emitter's own AudioSource.
        MusicManager.instance = null;
        Hold(3, target.transform);
        Assert.Equal(sounds + 1, emitter.GetComponent<AudioSource>().playedClips.Count);
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }

    /// <summary>
    /// The guns are 1.5 above the road; a target reaching down to 1.4, 40 ahead, is met only by
    /// bullets that keep the guns' level heading.
    /// </summary>
    [Fact]
    public void BulletsFlyLevelWhereTheShipPointsAndHitATargetAboveTheirDivePath()
    {
        Ride();
        AttackPointCtrl target = SceneBuilder.targetA;
        // Target A is placed at y 2.4, 40 ahead of the player.
        target.transform.position = new Vector3(0, 2.4f, PlayerControl.Instance.trans.position.z + 40);
        Hold(20, target.transform);
        Step(30);
        Assert.True(target.Health < 10);
    }

    [Fact]
    public void TheAimRayPassesACoinInThePointersLineAndTurnsTheShipToTheGround()
    {
        Ride();
        Transform ship = PlayerControl.Instance.playerContainer.transform;
        GameObject coin = (GameObject)Object.Instantiate(SpawnManager.Instance.pickups[0]);
        coin.SetActive(true);
        Vector3 aim = new Vector3(4, 0, 60);
        for (int i = 0; i < 10; i++)
        {
            // A coin a quarter of the way from the camera to the aim point lies on the pointer's
            // ray. The ship must still turn to the ground point (4, 0, 60), to within half a
            // degree.
            coin.transform.position = Vector3.Lerp(Camera.main.transform.position, aim, 0.25f);
            Input.mousePosition = Camera.main.WorldToScreenPoint(aim);
            Input.SetMouseButton(0, true);
            Step();
        }
        Vector3 to = aim - ship.position;
        Assert.Equal(Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg, ship.eulerAngles.y, 0.5);
    }

    [Fact]
    public void EachShotCostsBatteriesAndTooFewOpenThePurchasePanelAndStopFiring()
    {
        // 25 batteries pay for 2 shots, leaving 5. The third shot cannot be paid, so it opens the
        // purchase panel instead.
        Ride(null, 25);
        Hold(30, SceneBuilder.targetA.transform);
        Step(30);
        Assert.Equal(2, Shots);
        Assert.Equal(5, ItemManager.instance.GetItem(2).Count);
        Assert.Contains("BuyMonsterModelCoinPanel", UIManager.instance.shownPanels);

        // With TestGun 0, bullets keep coming while the battery count stays at 5.
        PlayerPrefs.SetInt("TestGun", 0);
        Hold(10, SceneBuilder.targetA.transform);
        Step(90);
        Assert.Equal(5, ItemManager.instance.GetItem(2).Count);
        Assert.True(SpawnManager.Instance.objectDicPool["Bullet1"].Count > 4);
    }

    [Fact]
    public void PressesInTheBottomBandAreIgnoredAndTheTopBandNeedsBatteries()
    {
        Ride(null, 5);
        // y 100 lies in the ignored bottom band. At y 700, in the top band, 5 batteries neither
        // turn the ship nor open a panel.
        Hold(10, null, new Vector3(640, 100, 0));
        Assert.Equal(0f, PlayerControl.Instance.playerContainer.transform.eulerAngles.y);
        Hold(10, null, new Vector3(900, 700, 0));
        Assert.Equal(0f, PlayerControl.Instance.playerContainer.transform.eulerAngles.y);
        Assert.Empty(UIManager.instance.shownPanels);

        // With 20 batteries, the same top press fires 2 shots and turns the ship.
        PlayerPrefs.SetInt("Item2", 20);
        Hold(10, null, new Vector3(900, 700, 0));
        Assert.Equal(2, Shots);
        Assert.NotEqual(0f, PlayerControl.Instance.playerContainer.transform.eulerAngles.y);
    }

    [Fact]
    public void HeroBulletsFanOutByTwoDegreesInTurn()
    {
        GameObject[] bullets = new GameObject[4];
        Ride(e =>
        {
            // One config and four pooled bullets named Bullet1, so the four shots reuse exactly
            // these objects in order.
            e.emitterConfigs = new BulletEmitterConfig[] { e.emitterConfigs[0] };
            for (int i = 0; i < 4; i++)
            {
                bullets[i] = (GameObject)Object.Instantiate(e.emitterConfigs[0].bulletPrefab);
                bullets[i].name = "Bullet1";
                SpawnManager.Instance.AddObjectToPool(bullets[i]);
            }
        });
        Hold(25, SceneBuilder.targetA.transform);
        Assert.Equal(4, Shots);
        float[] turns = new float[3];
        for (int i = 0; i < 3; i++)
            turns[i] = (bullets[i].transform.eulerAngles.y - bullets[i + 1].transform.eulerAngles.y + 540) % 360 - 180;
        // Consecutive shots turn by +2, +2, then -2 degrees.
        Assert.InRange(turns[0], 1.8f, 2.2f);
        Assert.InRange(turns[1], 1.8f, 2.2f);
        Assert.InRange(turns[2], -2.2f, -1.8f);
    }

    [Fact]
    public void UpgradesNeverLowerTheTurretAndStopAtTheTopLevel()
    {
        BulletEmitter emitter = Ride();
        // 3 is taken, 2 is refused and 9 stops at 5, where the second config also moves to its
        // Bullet5 prefab.
        UI.UpGradeWeapon(3);
        Assert.True(Shown(emitter, 3));
        Assert.False(Shown(emitter, 1));
        UI.UpGradeWeapon(2);
        Assert.True(Shown(emitter, 3));
        Assert.False(Shown(emitter, 2));
        UI.UpGradeWeapon(9);
        Assert.True(Shown(emitter, 5));
        Assert.Equal("Bullet5", emitter.emitterConfigs[1].bulletPrefab.name);
    }

    [Fact]
    public void ALockedTurretHoldsFireUntilShootingIsAllowedAgain()
    {
        Ride();
        // While locked, held frames fire nothing; after unlocking, the same hold fires more than 4
        // shots.
        UI.SetFortShoot(false);
        Hold(20, SceneBuilder.targetA.transform);
        Assert.Equal(0, Shots);
        UI.SetFortShoot(true);
        Hold(20, SceneBuilder.targetA.transform);
        Assert.True(Shots > 4);
    }

    [Fact]
    public void FreeDirectionShotsHitScanWithTheConfigOrThePlayersDamage()
    {
        Ride(e =>
        {
            // No bullet travels, and no battery is used. In 8 frames, two hits at damage 1 take
            // the target from 10 to 8.
            e.type = BulletEmitterType.自由方向弹幕;
            e.exploreEffect = Engine.MakePrefab(new GameObject("Explode"));
        });
        AttackPointCtrl target = SceneBuilder.targetA;
        Hold(8, target.transform);
        Assert.Equal(8f, target.Health);
        Assert.Equal(1, LTUIInterface.instance.lastBulletDamage);
        Assert.NotNull(GameObject.Find("Explode(Clone)"));
        Assert.Equal(Camera.main.WorldToScreenPoint(target.transform.position).x, LTUIInterface.instance.crossPosition.x, 0);

        // With attributes on, attack 3 and a crit rate of 1 give 6 per hit, so two hits take
        // health from 8 to -4.
        PlayerControl.Instance.isUseAttribute = true;
        PlayerControl.Instance.playerAttribute.attackDamage = 3;
        PlayerControl.Instance.playerAttribute.critRate = 1;
        Hold(8, target.transform);
        Assert.Equal(-4f, target.Health);
        Assert.Equal(6, LTUIInterface.instance.lastBulletDamage);
        Assert.Equal(0, Shots);
    }

    [Fact]
    public void TheLaserFollowsThePointerWhileItIsHeld()
    {
        BulletEmitter emitter = Ride(e =>
        {
            e.type = BulletEmitterType.激光;
            e.laserPrefab = Engine.MakePrefab(new GameObject("Laser"));
            e.firePoint = e.transform.Find("Gun1");
        });
        // The start-animation end creates the laser under Gun1. A hold at the right edge shows it
        // and turns the fire point 55 to 75 degrees, and one frame after release it is hidden.
        emitter.SendMessage("OnStartAnimOver");
        GameObject laser = emitter.firePoint.Find("Laser(Clone)").gameObject;
        Hold(1, null, new Vector3(1280, 360, 0));
        Assert.True(laser.activeSelf);
        Assert.InRange(emitter.firePoint.eulerAngles.y, 55f, 75f);
        Step();
        Assert.False(laser.activeSelf);
    }

    [Fact]
    public void SingleShotsFireAtTheShootRateAndAMagazineReloadsAfterItsShots()
    {
        BulletEmitter emitter = Ride(e =>
        {
            // The shootTimer values (-10 after 29 frames, then -13 once the magazine of 3 is set)
            // are exact to three decimals. They depend on SceneBuilder's frame time.
            e.type = BulletEmitterType.单粒子弹;
            e.magazine = 0;
            e.shootRate = 10;
        });
        Step(29);
        Assert.Equal(-10f, emitter.emitterConfigs[0].shootTimer, 3);

        emitter.magazine = 3;
        Step(16);
        Assert.False(LTUIInterface.instance.isCrossShown);
        Step(1);
        // The crosshair shows at the 17th frame after the magazine is set, and it is not in its
        // loading state then.
        Assert.True(LTUIInterface.instance.isCrossShown);
        Assert.False(LTUIInterface.instance.isCrossLoading);
        Step(26);
        Assert.Equal(-13f, emitter.emitterConfigs[0].shootTimer, 3);
    }

    [Fact]
    public void ShieldMissileBombAndTheWeaponInHand()
    {
        Ride();
        PlayerAttackCtrl attack = PlayerControl.Instance.attackCtrl;
        UI.UseSuperShield();
        Assert.True(attack.isShield);
        // A missile at targetB's screen point takes it to 30. One at an empty top point leaves A
        // at 10.
        UI.UseMissile(Camera.main.WorldToScreenPoint(SceneBuilder.targetB.transform.position));
        Assert.Equal(30f, SceneBuilder.targetB.Health);
        UI.UseMissile(new Vector3(640, 700, 0));
        Assert.Equal(10f, SceneBuilder.targetA.Health);

        MonsterManager.Instance.AddMonsterInGround(SceneBuilder.targetA.transform);
        MonsterManager.Instance.AddMonsterInGround(SceneBuilder.targetB.transform);
        // The bomb hits each monster added to the ground for 100: A goes from 10 to -90 and B from
        // 30 to -70.
        UI.UseSuperBomp();
        Assert.Equal(-90f, SceneBuilder.targetA.Health);
        Assert.Equal(-70f, SceneBuilder.targetB.Health);

        GameObject weapon = PlayerControl.Instance.playerContainer.playerModelCtrl.weapon;
        UI.TakeWeapon();
        Assert.True(weapon.activeSelf);
        UI.PutDownWeapon();
        Assert.False(weapon.activeSelf);

        // The super shield is still on after 299 frames and off after 301.
        Step(299);
        Assert.True(attack.isShield);
        Step(2);
        Assert.False(attack.isShield);
    }

    [Fact]
    public void PreviewShowsTheLevelWithTheHeroThenFiresAndTurnsToTouchesAboveTheShip()
    {
        SceneBuilder.BuildPreview();
        PreViewBatteryController preview = PreViewBatteryController.instance;
        Transform root = preview.bulletEmitter.transform.parent;
        // PreViewWeapon shows level 3 and places Hero0 under playerPos with AttackOnDriver set.
        new RowingUIGameInterface().PreViewWeapon(3, 0);
        Assert.True(Shown(preview.bulletEmitter, 3));
        Assert.False(Shown(preview.bulletEmitter, 1));
        GameObject hero = preview.playerPos.GetChild(0).gameObject;
        Assert.Equal("Hero0(Clone)", hero.name);
        Assert.True(hero.GetComponent<UIAnimatorControl>().animator.GetBool("AttackOnDriver"));

        // The first pair of bullets joins the emitter's parent between frames 54 and 60, going
        // from one child to three.
        Step(54);
        Assert.Equal(1, root.childCount);
        Step(6);
        Assert.Equal(1 + 2 * 1, root.childCount);

        // A touch at y 10 does not turn the emitter. One at (1000, 600) turns it 30 to 80 degrees,
        // and the newest bullet leaves along the emitter's forward.
        Input.mousePosition = new Vector3(640, 10, 0);
        Input.SetMouseButton(0, true);
        Step();
        Assert.Equal(0f, preview.bulletEmitter.transform.localEulerAngles.y);
        Input.mousePosition = new Vector3(1000, 600, 0);
        Step();
        Assert.InRange(preview.bulletEmitter.transform.localEulerAngles.y, 30f, 80f);
        Step(10);
        Transform bullet = root.GetChild(root.childCount - 1);
        Assert.Equal(preview.bulletEmitter.transform.forward, bullet.forward);
        Assert.DoesNotContain(log, l => l.StartsWith("Error"));
    }
}
