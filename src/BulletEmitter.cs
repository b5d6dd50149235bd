/*
 * Drives a player weapon on each physics step in one of four modes chosen by type. 单粒子弹 fires on a
 * timer with magazine reloads. 激光 shows and aims a laser while the mouse is held. 自由方向弹幕 raycasts
 * from the cursor and applies damage directly. 水平旋转弹幕 turns the player container toward a ground
 * point and spawns pooled bullets, spending items on each shot when the TestGun value is -2. Each
 * entry in emitterConfigs is one fire point with its own shoot timer and its own level-dependent
 * rate, prefab and particle. EnableEmitter, PreViewWeapon and Upgrade pass a level down to every
 * config, and in preview mode Update alone fires plain instantiated bullets after a countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletEmitter : MonoBehaviour {
	
	/// <summary>
	/// Shots per second in the 单粒子弹 mode. CanFire adds Time.deltaTime * shootRate to shootTimer and
	/// fires once it reaches 1, so a value of 2 gives a shot every half second.
	/// </summary>
	public float shootRate = 1;
	
	//the type of the emitter
	public BulletEmitterType type;
	
	//the emitter config and behavior
	public BulletEmitterConfig[] emitterConfigs;
	BulletEmitterConfigBehavior[] emitterBehaviors;
	
	//the level of the emitter
	public int level=1;
	
	public float laserLength=20f;
	public Transform firePoint;
	
	public GameObject fireParticle;
	public GameObject laserPrefab;
	public AudioClip shootSound;
	
	public GameObject exploreEffect;// 爆炸特效
	Transform self;
	float shootTimer;
	GameObject laser;
	
	/// <summary>
	/// Shots per reload in the 单粒子弹 mode; zero or below turns reloading off. With 4 and a
	/// TotalLoadingTime of 0.5, every four shots are followed by a pause of just over half a
	/// second.
	/// </summary>
	public int magazine=4;
	public float TotalLoadingTime = 0.5f;
	
	private float shootCD=1;
	private int shootNum=0;
	private bool isLoading=false;
	private float loadingTime=0;
	public bool isPreView=false;
	
	[HideInInspector]
	public float preTime=1.8f;
	
	public float previewbulletsize = 0.1f;
	
	Camera Cam;
	
	int enemyLayer;
	int groundLayer;
	
	/// <summary>
	/// Per-fire-point timers for CanFire(int), so at most ten configs can use it.
	/// </summary>
	float[] shootTimers = new float[10];
	
	Transform playerContainerTran;
	
	public float soundDuration=0.1f;
	public float fireParticleDuration=0.1f;
	
	public bool isLockFire = false;
	public bool isMain = false;
	public bool showDamageNumber = true;
	
	bool canPlayShootSound;
	float nextPlaySoundTime;
	
	bool canPlayFireParticle;
	float nextFireParticleTime;
	
	bool canPlayMonsterHurtParticle;
	
	/// <summary>
	/// Caches each bullet object's Bullet component, so pooled objects that come back from
	/// SpawnManager skip GetComponent.
	/// </summary>
	Dictionary<GameObject, Bullet> bulletComponentDic = new Dictionary<GameObject, Bullet>();
	GameObject bullet;
    GameObject bulletObj;

	Vector3 fireTargetPos;
	Vector3 crossPosition;
	public float crossOffset;
	public float fireCorssFlashBulletPercent;
	bool isCrit;
	public Vector2 damageOffset;
	RaycastHit hit;

    public void PreViewWeapon(int level)
    {
        Debug.Log("收到消息，显示" + level + "级炮台");
        preTime = 1.8f;
        for (int i = 0; i < emitterConfigs.Length; i++)
		{
			emitterConfigs[i].Init(level);
		}
    }
	
	/// <summary>
	/// Screen-space y limits in pixels, measured from the bottom. Presses below 15% of the height
	/// are ignored, and in the item-spending mode presses above 92% are ignored when items run
	/// short. Both are read once, when the component is created.
	/// </summary>
	float ignoreY = Screen.height*0.15f;
	float ignoreY2 = Screen.height*0.92f;
	int fireCost = 10; // 消耗子弹数

	/// <summary>
	/// Counts the preview delay down and clamps it to exactly zero, since firing waits for preTime
	/// == 0. While isPreView is set, every config fires whenever its own timer allows.
	/// </summary>
	void Update()
	{
		if(preTime > 0)
		{
			preTime -= Time.deltaTime;
			if(preTime < 0)
				preTime = 0;
		}
		
		if(isPreView && preTime == 0)
		{
	        for (int i = 0; i < emitterConfigs.Length; i++)
			{
				if (emitterConfigs[i].CanFire())
				{
					PreViewFire(i);
				}
			}
		}
	}
	
	/// <summary>
	/// The CanFire call in Update raised shootTimer; taking one off keeps the remainder, so the
	/// rate holds across frames.
	/// </summary>
	private void PreViewFire(int id)
	{
		shootNum ++;
        emitterConfigs[id].shootTimer--;
		CreatePreviewBullet(id);
	}
	
	/// <summary>
	/// Preview bullets are instantiated rather than pooled and placed under the emitter's parent.
	/// They are moved 3 units ahead along the fire point's forward axis before Init.
	/// </summary>
	void CreatePreviewBullet(int id)
	{            
		if (emitterConfigs[id].bulletPrefab == null)
			return;
		
        bulletObj = (GameObject)Instantiate(emitterConfigs[id].bulletPrefab);
        bulletObj.SetActive(true);
        bulletObj.transform.parent = this.gameObject.transform.parent;
        bulletObj.transform.position = emitterConfigs[id].firePoint.position;
        bulletObj.transform.rotation = emitterConfigs[id].firePoint.rotation;
		bulletObj.transform.Translate(bulletObj.transform.forward * 3,Space.World);
		bulletObj.transform.localScale = Vector3.one;

        Bullet bullet1;
        if (bulletComponentDic.ContainsKey(bulletObj))
        {
            bullet1 = bulletComponentDic[bulletObj];
        }
        else
        {
            bullet1 = bulletObj.GetComponent<Bullet>();
            bulletComponentDic.Add(bulletObj, bullet1);
        }

        bullet1.Init(fireTargetPos, 0f);
	}

	// Use this for initialization
	void Start ()
	{
		// A preview emitter only enables itself; the camera, layer masks, laser and audio source
		// are set up for live play only.
		if(isPreView)
		{
			enabled = true;
		}
		else
		{
			self = transform;
			Cam = Camera.mainCamera;
			// Bit masks for Physics.Raycast: enemy hits test the Obstacle and Npc layers, and
			// aiming tests Ground alone.
			enemyLayer = (1 << LayerMask.NameToLayer("Obstacle")) | (1 << LayerMask.NameToLayer("Npc"));
			groundLayer = 1 << LayerMask.NameToLayer("Ground");
			if(type == BulletEmitterType.激光)
			{
				// The laser is created once and kept at the fire point's origin, so UpdateLaser
				// only has to toggle it.
				if(laser==null)
					laser = Instantiate(laserPrefab) as GameObject;
				laser.transform.parent = firePoint;
				laser.transform.localPosition = Vector3.zero;
			}
			
			if(audio == null)
				gameObject.AddComponent<AudioSource>();
			
			// Default target: the world point laserLength units in front of the camera at the
			// screen centre, used until the cursor moves it.
			fireTargetPos = Cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, laserLength));
			if(MusicManager.instance != null)
				canPlayShootSound = MusicManager.instance.IsMusicOn;
			else
				canPlayShootSound = true;
			
			canPlayFireParticle = true;
			canPlayMonsterHurtParticle = true;
			
			playerContainerTran = PlayerControl.Instance.playerContainer.transform;
		}
	}
	
	public void DisableEmitter()
	{
		enabled = false;
	}
	
	/// <summary>
	/// Re-enables FixedUpdate and resets every config to the given level, which picks its fire
	/// point, rate and damage.
	/// </summary>
	public void EnableEmitter(int level)
	{
		enabled = true;
		this.level = level;
		Debug.Log(this + " EnableEmitter Level : " + level);
        for (int i = 0; i < emitterConfigs.Length; i++)
		{
			emitterConfigs[i].Init(level);
		}
		SetEmitterType(type);
	}

	public void SetEmitterType(BulletEmitterType newType)
	{
		if(newType == BulletEmitterType.水平旋转弹幕)
		{
		}
		else
		{
		}
	}

	/// <summary>
	/// Nothing fires unless the game state is Running and isLockFire is off; otherwise the mode
	/// picked by type runs once per physics step.
	/// </summary>
	public void FixedUpdate()
	{
		if (Master.GameState != GameState.Running)
		{
			return;
		}
		
		if(isLockFire)
		{
			
			return;
		}
		
		switch(type)
		{
		case BulletEmitterType.单粒子弹:
			// With a magazine size above zero, shots are counted and reloaded; either way a shot
			// goes out at shootRate a second, and none while reloading.
			if(magazine>0)
			{
				CheckMagazine();
			}
			if(CanFire()){
				shootTimer--;
				Fire(0,true);
			}
			break;
		case BulletEmitterType.激光:
			UpdateLaser();
			break;
		case BulletEmitterType.自由方向弹幕:
			UpdateFreeBullet();
			break;
		case BulletEmitterType.水平旋转弹幕:
			UpdateHorizonDirect();
			break;
		}
	}
	
	/// <summary>
	/// Starts a reload once shootNum reaches magazine and ends it when loadingTime passes
	/// TotalLoadingTime. Ending a reload zeroes shootTimer, because CanFire keeps accumulating
	/// during it, and aims fireTargetPos at the last cross position.
	/// </summary>
	void CheckMagazine()
	{
		if(isLoading)
		{
			loadingTime += Time.deltaTime;
			
			if(loadingTime>TotalLoadingTime)
			{
				shootTimer = 0f;
				isLoading = false;
				fireTargetPos = Cam.ScreenToWorldPoint(new Vector3(crossPosition.x, crossPosition.y, laserLength));
				if (LTUIInterface.instance != null)
					LTUIInterface.instance.SetCrossPosition(crossPosition, isLoading,true);
			}
		}
		else
		{
			if(shootNum >= magazine)
			{
				shootNum = 0;
				isLoading = true;
				loadingTime = 0f;
			}
		}
	}
	
	bool CanFire()
	{
		// Runs on every step even while reloading, which is why CheckMagazine zeroes the timer at
		// the end of a reload.
		shootTimer += Time.deltaTime * shootRate;
		return shootTimer >= 1 && !isLoading;
	}
	
	bool CanFire(int firePointId)
	{
		shootTimers[firePointId] += Time.deltaTime * emitterConfigs[firePointId].showRate;
		return shootTimers[firePointId] >= 1;
	}
	
	/// <summary>
	/// Counts the shot toward the magazine and takes one unit from the config's own timer. Sound
	/// and muzzle particles start only if their throttle flags are free. With createBullet false,
	/// only the effects play, as in the hit-scan mode.
	/// </summary>
	void Fire(int id, bool createBullet)
	{
		if(isLoading)
			return;
		
        shootNum++;
		if (emitterConfigs[id].firePointAnim!=null)
			emitterConfigs[id].firePointAnim.SetTrigger("FireTrigger");
        emitterConfigs[id].shootTimer--;
		
		if(canPlayShootSound)
			StartCoroutine(PlayShootSound());
		
		if(canPlayFireParticle)
			StartCoroutine(CreateFireParticle());
		
		if(createBullet)
		{
			CreateBullet(id);
		}
	}
	
	/// <summary>
	/// The flag blocks new sounds until soundDuration has passed; the audio source is then stopped,
	/// which cuts the clip off at that length.
	/// </summary>
	IEnumerator PlayShootSound()
	{
		if(canPlayShootSound)
		{
			canPlayShootSound = false;  // 防止一次生成太多子弹，导致音效播放断断续续
			audio.PlayOneShot(shootSound);
			yield return new WaitForSeconds(soundDuration);
			audio.Stop();
			canPlayShootSound = true;
		}
	}
	
	/// <summary>
	/// Spawns a muzzle effect at every config's current fire point, not just the one that fired,
	/// and removes each after half a second. Further calls are ignored for fireParticleDuration.
	/// </summary>
	IEnumerator CreateFireParticle()
	{
		if(canPlayFireParticle)
		{
			canPlayFireParticle = false;
			for(int i=0;i<emitterConfigs.Length;i++)
			{
				if(emitterConfigs[i].fireParticle != null)
				{
					GameObject fireInstance = Instantiate(emitterConfigs[i].fireParticle, emitterConfigs[i].firePoint.position, emitterConfigs[i].firePoint.rotation) as GameObject;
					fireInstance.transform.parent = transform;
					Destroy(fireInstance, 0.5f);
				}
			}
			yield return new WaitForSeconds(fireParticleDuration);
			canPlayFireParticle = true;
		}
	}
	
	void CreateMonsterHurtParticle(int id, Vector3 pos)
	{
		// Started by name with pos as its argument. The effect is throttled like the muzzle
		// particles, and each instance lasts one second.
		StartCoroutine("CreateMonsterHurtParticleNumerator", pos);
	}
	
	IEnumerator CreateMonsterHurtParticleNumerator(Vector3 pos)
	{
		if(canPlayMonsterHurtParticle)
		{
			canPlayMonsterHurtParticle = false;
			if(exploreEffect != null)
			{
				GameObject exploreInstance = (GameObject)Instantiate (exploreEffect, pos, exploreEffect.transform.rotation);
				Destroy(exploreInstance, 1f);
			}
			yield return new WaitForSeconds(fireParticleDuration);
			canPlayMonsterHurtParticle = true;
		}
	}
	
	/// <summary>
	/// Spawns a bullet only in the 水平旋转弹幕 mode. The object comes from SpawnManager, is detached to
	/// world space, placed at the fire point and set to layer 0 before Init gets fireTargetPos.
	/// </summary>
	void CreateBullet(int id)
	{
		if(type == BulletEmitterType.水平旋转弹幕)
		{
			bulletObj = SpawnManager.Instance.GetSpawnObjectByPrefab(emitterConfigs[id].bulletPrefab);
			bulletObj.SetActive(true);
			bulletObj.transform.parent = null; // 父容器是屏幕(追踪视角)坐标，设为空则是世界坐标
			bulletObj.transform.position = emitterConfigs[id].firePoint.position;
			bulletObj.transform.rotation = emitterConfigs[id].firePoint.rotation;
			
			NGUITools.SetLayer(bulletObj, 0);

			Bullet bullet;
			if (bulletComponentDic.ContainsKey(bulletObj))
			{
				bullet = bulletComponentDic[bulletObj];
			}
			else
			{
				bullet = bulletObj.GetComponent<Bullet>();
				bulletComponentDic.Add(bulletObj, bullet);
			}
			// Hero bullets take the next angle offset from angleoffsetList in turn: 2, 0, -2, 0,
			// then repeat.
			if(isHero)
			{
				bullet.Init(fireTargetPos, angleoffsetList[angleoffsetIndex]);
				angleoffsetIndex++;
				if(angleoffsetIndex >= angleoffsetList.Length)
					angleoffsetIndex = 0;
			}
			else
				bullet.Init(fireTargetPos, 0);
		}
	}
	
	/// <summary>
	/// While the button is held, the fire point turns toward the world point laserLength deep under
	/// the cursor; on release the laser is hidden.
	/// </summary>
	public void UpdateLaser()
	{
		if(Input.GetMouseButton(0))
		{
			if(!laser.active)
				laser.SetActive(true);
			Vector3 worldPos = Cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,laserLength));
			firePoint.rotation = Quaternion.LookRotation(worldPos - transform.position);
		}
		else
		{
			laser.SetActive(false);
		}
	}
	
	void UpdateFreeBullet()
	{
		if(Input.GetMouseButton(0))
		{
			// The cross sits above the cursor by crossOffset of the screen height: 0.1 on a
			// 1080-pixel screen puts it 108 pixels higher.
			crossPosition = Input.mousePosition + new Vector3(0, Screen.height * crossOffset,0);
			for (int i = 0; i < emitterConfigs.Length; i++)
			{
				if (emitterConfigs[i].CanFire())
				{
					RaycastHit hit;
					// Hit-scan: a ray through the cross, up to 300 units, against the enemy mask.
					// A hit takes damage at once through OnHurt, so no bullet object is needed.
					if (Physics.Raycast(Cam.ScreenPointToRay(crossPosition), out hit, 300,enemyLayer))
					{        
						float dmg;
						// Attribute damage may set isCrit. Otherwise the config's bulletDamage is
						// used, which Init reads from the prefab for its level.
						if(PlayerControl.Instance.isUseAttribute)
						{
							dmg = PlayerControl.Instance.playerAttribute.GetAttackDamage(ref isCrit);
						}
						else
						{
							dmg = emitterConfigs[i].bulletDamage;			
						}

						hit.transform.SendMessageUpwards("OnHurt", dmg, SendMessageOptions.DontRequireReceiver); // 子弹利用该接口造成伤害值

						if (LTUIInterface.instance != null && showDamageNumber)
							LTUIInterface.instance.ShowBulletDamage((int)dmg,
								hit.point - hit.transform.right * damageOffset.x + hit.transform.up * damageOffset.y,
								isCrit,
								hit.transform);

						if(canPlayMonsterHurtParticle)
							CreateMonsterHurtParticle(i, hit.point);
					}
					// Fire runs whether or not the ray hit, so misses still count toward the
					// magazine and still play effects.
					Fire(i,false);
				}
			}
			
			fireTargetPos = Cam.ScreenToWorldPoint(new Vector3(crossPosition.x, crossPosition.y, laserLength));
				
			if (isMain && LTUIInterface.instance != null)
				LTUIInterface.instance.SetCrossPosition(crossPosition, false,false);
			
			// Fire points are not turned toward the new target while reloading.
			if(!isLoading)
				UpdateFirePoint();
		}
	}
	
	/// <summary>
	/// Passes whenever the TestGun value is not -2. Otherwise it needs at least fireCost of item 2.
	/// When short, it opens the purchase prompt and clears the release delay and key state, so
	/// firing stops at once.
	/// </summary>
	bool CheckBulletNum()
	{
		if (GameDataManager.getVali(G_DataType.TestGun, false) != -2) // 刷子弹不需要子弹
 		{
			return true;
		}
		if (ItemManager.instance.GetItem(2).Count >= fireCost)
 		{
			return true;
		}
		else
		{
			LTUIInterface.instance.BuyMonsterModelCoin();						
			delayTimer = 0;
			isKeyPress = false;
			return false;
		}
	}
	
	Ray tempRay;
	float curTime;
	bool isfire;
	BulletEmitterConfig emitter;
	
	bool isActive = false;
	Vector3 delayPressPos;
	
	public bool isHero = false;

	/// <summary>
	/// Hold-and-release firing. While the button is held, the cross follows the cursor and is
	/// saved. On release, DelayTime is loaded into delayTimer, and for that long shots continue at
	/// the saved position unless a new press takes over.
	/// </summary>
	void UpdateHorizonDirect()
	{
		if(Input.GetMouseButton(0) || delayTimer > 0)
		{
			if(delayTimer==0)
			{
				isKeyPress = true;
			}
			
			if(isKeyPress)
			{
				crossPosition = Input.mousePosition;
				delayPressPos = crossPosition;
			}
			else
			{
				if(Input.GetMouseButton(0))
				{
					isKeyPress = true;
					delayTimer = 0;
				}
				else
				{
					crossPosition = delayPressPos;
					delayTimer  -= Time.deltaTime;
					if(delayTimer < 0)
						delayTimer = 0;
				}
			}
			
			// Presses in the lowest 15% of the screen do nothing.
			if(crossPosition.y<ignoreY)
				return;	
			if(GameDataManager.getVali(G_DataType.TestGun, false) == -2) 
			{
				if (crossPosition.y > ignoreY2 && ItemManager.instance.GetItem(2).Count < fireCost)
				{
					return;	
				}
			}
			
			// 确定发射子弹的方向
			tempRay = Cam.ScreenPointToRay(crossPosition);			
			// The ray tests the ground layer only, at any distance, so it aims past coins and
			// targets.
			if(Physics.Raycast(tempRay, out hit,Mathf.Infinity,groundLayer))
			{
				fireTargetPos = hit.point;
			}
			else
			{
				// With no ground under the cross, the target falls back to laserLength in front of
				// the camera.
				fireTargetPos = Cam.ScreenToWorldPoint(new Vector3(crossPosition.x, crossPosition.y,laserLength));				
			}

			// UpdateFirePoint flattens fireTargetPos to the container's height, and the bullets
			// spawned below aim at that flattened point.
			UpdateFirePoint();
			
			curTime = Time.time;
			isfire = false;
			// 发射子弹
			for (int i = 0; i < emitterConfigs.Length; i++)
			{
				emitter = emitterConfigs[i];
				emitter.shootTimer += Time.deltaTime * emitter.showRate;
				// A threshold of 1E-3 rather than 1 lets a config fire as soon as its timer turns
				// positive. The decrement then leaves it near -1, so at a showRate of 5 the next
				// shot comes about 0.2 s later. CheckBulletNum runs only when the timer is ready.
				if (emitter.shootTimer >= 1E-3f && CheckBulletNum())
				{
                    if(emitter.firePointAnim != null)
                        emitter.firePointAnim.SetTrigger("FireTrigger");
                    emitter.shootTimer--;				
					CreateBullet(i);
					// Muzzle effects are skipped until fireParticleDuration has passed since the
					// last step that fired.
					if(curTime>nextFireParticleTime)
					{
						if(emitter.fireParticle != null)
						{
							GameObject fireInstance =  (GameObject)Instantiate (emitter.fireParticle, emitter.firePoint.position, emitter.firePoint.rotation);
							fireInstance.transform.parent = self;
							Destroy(fireInstance, 0.5f);
						}
					}
					isfire = true;
					// Every config that fires in the step spends fireCost items, so two configs
					// firing together spend 20.
					if(isfire && GameDataManager.getVali(G_DataType.TestGun, false) == -2) // 减去电池
					{
						ItemManager.instance.UseItemWithoutLog(2, fireCost); // 发射子弹消耗电池数
						LTUIInterface.instance.AddCoinUseInDaLuanDou(fireCost); // 使用电池数统计
					}
				}
			}
			if(isfire)
			{
				// At most one shot sound per step, and none until soundDuration has passed since
				// the last one.
				if(curTime>nextPlaySoundTime)
				{
					if (MusicManager.instance == null || MusicManager.instance.IsMusicOn) 
					{
						audio.PlayOneShot(shootSound);
					}
					nextPlaySoundTime = curTime + soundDuration;
				}
				nextFireParticleTime = curTime + fireParticleDuration;
			}
			// 告知UI层中心点位置以及是否在加载子弹
			if (LTUIInterface.instance != null)
				LTUIInterface.instance.SetCrossPosition(crossPosition, false,false);
		}
		else
		{
			// The first step after release starts the delay instead of cooling down.
			if(isKeyPress)
			{
				isKeyPress = false;
				delayTimer = DelayTime;
			}
			else
			{
				// Idle recovery: timers left below zero by the last shot keep climbing until they
				// pass zero, so a fresh press can fire at once.
				for (int i = 0; i < emitterConfigs.Length; i++)
				{
					emitter = emitterConfigs[i];
					if (emitter.shootTimer < 0)
					{
						emitter.shootTimer += Time.deltaTime * emitter.showRate;
					}
				}
			}
		}
	}
	
	public float DelayTime = 0.5f;
	
	bool isKeyPress = false;
	
	float delayTimer = 0f;
	
	/// <summary>
	/// Aims before spawning. In the 水平旋转弹幕 mode the whole player container yaws toward the target,
	/// with its height flattened. Otherwise the fire points turn toward the target: they snap when
	/// there are three or more configs and ease in at Time.deltaTime * 8 per call when there are
	/// fewer.
	/// </summary>
	void UpdateFirePoint()
	{
		if(emitterConfigs.Length > 2) // 如果有三个发射孔
		{
			if(type == BulletEmitterType.水平旋转弹幕)
			{
				fireTargetPos.y = playerContainerTran.position.y;
			    playerContainerTran.rotation = Quaternion.LookRotation(fireTargetPos - playerContainerTran.position); // 飞船的旋转
			}
			else
			{
				// With three or more configs, the third one aims and the first two copy its
				// rotation.
				emitterConfigs[2].firePoint.rotation = Quaternion.LookRotation(fireTargetPos - emitterConfigs[2].firePoint.position); // 中间的发射孔面朝对准准星
				emitterConfigs[0].firePoint.rotation = emitterConfigs[2].firePoint.rotation; // 左右的发射孔
				emitterConfigs[1].firePoint.rotation = emitterConfigs[2].firePoint.rotation;				
			}
		}		
		else
		{
			if(type == BulletEmitterType.水平旋转弹幕)
			{
				fireTargetPos.y = playerContainerTran.position.y;
			    playerContainerTran.rotation = Quaternion.LookRotation(fireTargetPos - playerContainerTran.position);
			}
			else
			{
				if(emitterConfigs[0].firePoint!=null)
					emitterConfigs[0].firePoint.rotation = Quaternion.Lerp(emitterConfigs[0].firePoint.rotation,
		                Quaternion.LookRotation(fireTargetPos - emitterConfigs[0].firePoint.position),
						Time.deltaTime * 8);
				if(emitterConfigs.Length>1)
		        	emitterConfigs[1].firePoint.rotation = Quaternion.Lerp(emitterConfigs[1].firePoint.rotation,
		                Quaternion.LookRotation(fireTargetPos - emitterConfigs[1].firePoint.position),
		                Time.deltaTime * 8);				
			}
		}
	}

	/// <summary>
	/// 升级
	/// </summary>
	public void Upgrade()
	{
        // Each config moves up one level, stopping at MaxLevel.
        for (int i = 0; i < emitterConfigs.Length; i++)
		{
			emitterConfigs[i].Upgrade();
		}
	}
	
	/// <summary>
	/// 升级多级
	/// </summary>
	public void Upgrade(int level)
	{
        // Each config jumps to the given level, clamped so it never goes below its current level.
        for (int i = 0; i < emitterConfigs.Length; i++)
		{
			emitterConfigs[i].Upgrade(level);
		}
	}

	/// <summary>
	/// Position in angleoffsetList for the next hero bullet.
	/// </summary>
	int angleoffsetIndex = 0;
	float[] angleoffsetList = new float[]{2f,0f,-2f,0f};
	
}
