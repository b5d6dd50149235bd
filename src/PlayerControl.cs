using UnityEngine;

/// <summary>
/// The player: runs along the track at characterState.speed, keeps its lane, and turns buffered
/// swipes into lane changes, jumps and rolls.
/// </summary>
public class PlayerControl : CharacterControl
{
    public static PlayerControl Instance;

    public CharacterState characterState = new CharacterState();
    public PlayerAttackCtrl attackCtrl;
    public PlayerContainer playerContainer;
    public bool isUseAttribute = false;
    public PlayerAttribute playerAttribute = new PlayerAttribute();
    public PlayerInput playerInput = new PlayerInput();
    public AnimatorControl playerAnimCtrl;
    [HideInInspector]
    public Transform trans;
    /// <summary>
    /// Distance between the middles of two lanes.
    /// </summary>
    public float roadWidth = 4f;
    public float startSpeed = 20f;
    public float laneChangeSpeed = 25f;
    public float jumpSpeed = 12f;
    public float gravity = 30f;
    public float rollTime = 0.8f;

    private float speed;
    private float height = 0;
    private float verticalSpeed = 0;
    private bool isJumping = false;
    private bool isFlying = false;
    private float rollTimer = 0;

    /// <summary>
    /// The speed of the road the player is on; setting it sets characterState.speed.
    /// </summary>
    public float currentSpeed
    {
        get { return speed; }
        set
        {
            speed = value;
            characterState.speed = value * speedRate;
        }
    }

    void Awake()
    {
        Instance = this;
        trans = transform;
        if (playerAnimCtrl == null)
            playerAnimCtrl = GetComponent<AnimatorControl>();
        if (attackCtrl == null)
            attackCtrl = GetComponent<PlayerAttackCtrl>();
        if (playerContainer == null)
            playerContainer = GetComponentInChildren<PlayerContainer>();
        currentSpeed = startSpeed;
        GameEventDispatcher.addEventListener(CharacterStateChangeEvent.Name, OnStateChange);
        GameEventDispatcher.addEventListener(AnimatorEvent.Name, OnAnimatorEvent);
        GameEventDispatcher.addEventListener(CharacterGetPropEvent.Name, OnGetProp);
        GameEventDispatcher.addEventListener(CharacterGetHurtEvent.Name, OnGetHurt);
        GameEventDispatcher.addEventListener(CharacterAccEvent.Name, OnAcc);
        GameEventDispatcher.addEventListener(CharacterFlyByPetEvent.Name, OnFlyByPet);
        GameEventDispatcher.addEventListener(CharacterGrowUpEvent.Name, OnGrowUp);
        GameEventDispatcher.addEventListener(CharacterUseMagnetEvent.Name, OnUseMagnet);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeEventListener(CharacterStateChangeEvent.Name, OnStateChange);
        GameEventDispatcher.removeEventListener(AnimatorEvent.Name, OnAnimatorEvent);
        GameEventDispatcher.removeEventListener(CharacterGetPropEvent.Name, OnGetProp);
        GameEventDispatcher.removeEventListener(CharacterGetHurtEvent.Name, OnGetHurt);
        GameEventDispatcher.removeEventListener(CharacterAccEvent.Name, OnAcc);
        GameEventDispatcher.removeEventListener(CharacterFlyByPetEvent.Name, OnFlyByPet);
        GameEventDispatcher.removeEventListener(CharacterGrowUpEvent.Name, OnGrowUp);
        GameEventDispatcher.removeEventListener(CharacterUseMagnetEvent.Name, OnUseMagnet);
    }

    void Update()
    {
        if (Master.GameState != GameState.Running || character.isDead)
            return;
        float dt = Time.deltaTime;
        character.isReverse = GroundManager.Instance.isReverse;
        playerInput.Update();
        HandleInput();
        float distance = Move(dt);
        DynamicData.RunDistance += distance;
        DynamicData.RunScore += distance;
        DynamicData.RunTime += dt;
    }

    /// <summary>
    /// Lane changes are taken at once; a jump or roll waits in the buffer while one is under way.
    /// </summary>
    void HandleInput()
    {
        if (rollTimer > 0)
            rollTimer -= Time.deltaTime;
        while (playerInput.HasSwipe)
        {
            PlayerInput.Swipe swipe = playerInput.Peek();
            if ((swipe == PlayerInput.Swipe.Up || swipe == PlayerInput.Swipe.Down) && (isJumping || isFlying || rollTimer > 0))
                return;
            playerInput.Take();
            switch (swipe)
            {
                case PlayerInput.Swipe.Left:
                    if (character.trackId > -1)
                    {
                        character.trackId--;
                        playerAnimCtrl.playTurnLeft();
                    }
                    break;
                case PlayerInput.Swipe.Right:
                    if (character.trackId < 1)
                    {
                        character.trackId++;
                        playerAnimCtrl.playTurnRight();
                    }
                    break;
                case PlayerInput.Swipe.Up:
                    isJumping = true;
                    verticalSpeed = jumpSpeed;
                    playerAnimCtrl.playJump();
                    break;
                case PlayerInput.Swipe.Down:
                    rollTimer = rollTime;
                    playerAnimCtrl.playRoll();
                    break;
            }
        }
    }

    /// <summary>
    /// Moves along the segment GroundManager finds under the player, sliding sideways toward the
    /// lane's middle and keeping the jump height above the track. Returns the progress along the
    /// track.
    /// </summary>
    float Move(float dt)
    {
        TrackInfo trackInfo = GroundManager.Instance.GetMoveDirection(trans.position, this);
        Vector3 dir = trackInfo.direct.normalized;
        if (dir == Vector3.zero)
            return 0;
        Vector3 up = trackInfo.normal == Vector3.zero ? Vector3.up : trackInfo.normal.normalized;
        Vector3 right = Vector3.Cross(up, dir).normalized;
        Vector3 rel = trans.position - trackInfo.start;
        float along = Vector3.Dot(rel, dir) + characterState.speed * dt;
        float side = Mathf.MoveTowards(Vector3.Dot(rel, right), character.trackId * roadWidth, laneChangeSpeed * dt);
        if (isJumping)
        {
            verticalSpeed -= gravity * dt;
            height += verticalSpeed * dt;
            if (height <= 0)
            {
                height = 0;
                isJumping = false;
                playerAnimCtrl.playFallToGround();
            }
        }
        trans.position = trackInfo.start + dir * along + right * side + up * height;
        trans.rotation = Quaternion.LookRotation(dir, up);
        return characterState.speed * dt;
    }

    /// <summary>
    /// A jump ends here; a flight goes on.
    /// </summary>
    public void ResetPosition(Vector3 position)
    {
        trans.position = position;
        if (isFlying)
            return;
        height = 0;
        verticalSpeed = 0;
        isJumping = false;
    }

    void OnStateChange(object sender, GameEvent evt)
    {
        if (((CharacterStateChangeEvent)evt).characterStateType == CharacterStateType.Running)
            playerAnimCtrl.ResetRun();
    }

    void OnAnimatorEvent(object sender, GameEvent evt)
    {
        AnimatorEvent e = (AnimatorEvent)evt;
        switch (e.eventType)
        {
            case AnimatorEventType.Mission_Success:
                playerAnimCtrl.playMissionSuccess(e.param);
                break;
            case AnimatorEventType.Mission_Failed:
                playerAnimCtrl.playMissionFailed(e.param);
                break;
            case AnimatorEventType.Role_Idle:
                playerAnimCtrl.playSelectRoleAni(e.param);
                break;
            case AnimatorEventType.Need_Pet:
                playerAnimCtrl.playNeedPet();
                break;
        }
    }

    /// <summary>
    /// Counts the prop; a Flyer's duration is how long RainbowManger keeps the gold road.
    /// </summary>
    void OnGetProp(object sender, GameEvent evt)
    {
        DynamicData.UsePropTime++;
        CharacterGetPropEvent e = (CharacterGetPropEvent)evt;
        if (e.propType == PropSpawnType.Flyer)
            RainbowManger.instance.duration = e.duration;
    }

    #region Life and death
    /// <summary>
    /// Life left; Resurrection gives back maxLife.
    /// </summary>
    public float life = 10f;
    public float maxLife = 10f;

    /// <summary>
    /// A monster's hit: life goes down unless the player is invincible, dead or shielded; at zero
    /// the player dies and the game stops.
    /// </summary>
    void OnGetHurt(object sender, GameEvent evt)
    {
        if (character.isInvicinble || character.isDead || attackCtrl.isShield)
            return;
        life -= ((CharacterGetHurtEvent)evt).damage;
        playerAnimCtrl.playHurt();
        if (life > 0)
            return;
        life = 0;
        character.isDead = true;
        playerAnimCtrl.playDead(0);
        Master.GameState = GameState.Die;
        GameEventDispatcher.dispatcherEvent(this, new CharacterDieEvent());
        if (GameControl.Instance.isLevelMode)
            LevelModelManager.Instance.OnPlayerDie();
    }

    /// <summary>
    /// Back to life with full life, and the game runs again.
    /// </summary>
    public void Resurrection()
    {
        life = maxLife;
        character.isDead = false;
        playerAnimCtrl.playResurrection((int)life);
        Master.GameState = GameState.Running;
        GameEventDispatcher.dispatcherEvent(this, new CharacterResurrectionEvent());
    }
    #endregion

    /// <summary>
    /// Props and coins the player runs into.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        PropSpawn prop = col.GetComponent<PropSpawn>();
        if (prop != null)
            prop.GetProp(this);
        PickupSpawn pickup = col.GetComponent<PickupSpawn>();
        if (pickup != null)
            pickup.GetPickup();
    }

    #region Skill effects
    /// <summary>
    /// Speed times accRate while accelerating; height while flying; scale while grown; coins within
    /// magnetRange are pulled at magnetSpeed while the magnet is on.
    /// </summary>
    public float accRate = 1.5f;
    public float flyHeight = 6f;
    public float growScale = 2f;
    public float magnetRange = 12f;
    public float magnetSpeed = 40f;

    private float speedRate = 1;
    private bool isMagnet = false;

    void OnAcc(object sender, GameEvent evt)
    {
        CharacterAccEvent e = (CharacterAccEvent)evt;
        CancelInvoke("StopAcc");
        if (!e.isAcc)
        {
            StopAcc();
            return;
        }
        speedRate = accRate;
        currentSpeed = speed;
        playerAnimCtrl.playAcc();
        Invoke("StopAcc", e.accTime);
    }

    void StopAcc()
    {
        speedRate = 1;
        currentSpeed = speed;
    }

    /// <summary>
    /// The pet holds the player flyHeight above the track; at the end it falls back.
    /// </summary>
    void OnFlyByPet(object sender, GameEvent evt)
    {
        isFlying = true;
        height = flyHeight;
        verticalSpeed = 0;
        isJumping = false;
        playerAnimCtrl.playRiseToAir();
        CancelInvoke("StopFly");
        Invoke("StopFly", ((CharacterFlyByPetEvent)evt).duration);
    }

    void StopFly()
    {
        isFlying = false;
        isJumping = true;
    }

    void OnGrowUp(object sender, GameEvent evt)
    {
        trans.localScale = Vector3.one * growScale;
        CancelInvoke("StopGrowUp");
        Invoke("StopGrowUp", ((CharacterGrowUpEvent)evt).duration);
    }

    void StopGrowUp()
    {
        trans.localScale = Vector3.one;
    }

    void OnUseMagnet(object sender, GameEvent evt)
    {
        isMagnet = true;
        CancelInvoke("StopMagnet");
        Invoke("StopMagnet", ((CharacterUseMagnetEvent)evt).duration);
    }

    void StopMagnet()
    {
        isMagnet = false;
    }

    /// <summary>
    /// The magnet pulls the coins in range to the player, who collects them on touching.
    /// </summary>
    void LateUpdate()
    {
        if (!isMagnet || !Master.IsGameRun)
            return;
        foreach (Collider col in Physics.OverlapSphere(trans.position, magnetRange, 1 << LayerMask.NameToLayer("Pickup")))
            col.transform.position = Vector3.MoveTowards(col.transform.position, trans.position + Vector3.up, magnetSpeed * Time.deltaTime);
    }
    #endregion
}
