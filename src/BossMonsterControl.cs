/*
 * Runs one boss through a state machine that Update advances each frame. It waits in 无 until the
 * target comes within showDis, then plays a random entry animation (出场), idles on its move
 * component (待机), chases (追踪目标) and hands off to BossMonsterAttack (攻击). OnHurt lowers health and
 * shows an HP bar, holding 受伤 for freezTime before going back to the earlier state, or entering 死亡
 * at zero health. The end of the dead animation leads to 回收资源, an optional blast on nearby
 * obstacles, and removal through MonsterManager. Init must run on every spawn or reuse; when
 * GE_IsGuide reads -2 it also picks and shows the drop and keeps MonsterDropManager.rmbNumInScene
 * in step with the 1502 amount shown.
 */
using UnityEngine;
using System.Collections;

public class BossMonsterControl : MonoBehaviour {
	public int monsterID;
	public float health = 3;
	public int attackforce = 1;
	
	public float showDis = 60;		// notice player
	public float alertDis = 60;		// chase player
	public float attackDis = 30;		// attack
	
	/// <summary>
	/// Chance from 0 to 1 that OnDie spawns DeadTip; it is compared against
	/// Random.RandomRange(0,1), so 0.5 gives it about half the time.
	/// </summary>
	public float showDeadTipRate = 0.5f;
	
	[HideInInspector]
	public Transform targetTrans; 
	[HideInInspector]
	public Transform monsterTrans; 
	public GameObject attackTip;
	public Animation anim;
	public Animator animator;
	public float showRate;
	public float freezTime;
	public AnimationClip[] showAnims;
	[HideInInspector]
	public int showAnimCount;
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
	/// Above zero, RecycleAsset first sends bombDamage to every Obstacle-layer collider within this
	/// radius; at zero or below the boss is removed straight away.
	/// </summary>
	public float bombRange;
	public float bombDamage;
	public MonsterIdleMoveComponent idleMoveComponent;
	public MonsterAttackMoveComponent attackMoveComponent;
	public BossMonsterAttack monsterAttack;

	/// <summary>
	/// Set by Init through MakeDropInfo or by SetDropInfo; null means OnDie awards nothing.
	/// </summary>
	private MonsterDropItemConfig mDropItemCfg = null;
	// What this boss's shown 1502 drop added to rmbNumInScene, for RecycleAsset to take back.
	private int rmbNumAdded = 0;
	
	private Transform self;
	private AnimationClip showAnim;
	private AudioSource audioSource;
	
	private float curHealth;
	// The prefab's health, which Init restores on reuse.
	private float prefabHealth;
	private BossMonsterStats stats;
	/// <summary>
	/// State to go back to when 受伤 ends.
	/// </summary>
	private BossMonsterStats preStats;
	private int obstacleLayer;
	public Transform DropItemShowPos;
	private int tempDropNums = 0;
	/// <summary>
	/// Makes the hurt sound play once per playback of the hurt animation.
	/// </summary>
	private bool isPlayHurtAudio;
	
	public void SetDropInfo(MonsterDropItemConfig dropInfo)
	{
		mDropItemCfg = dropInfo;
	}
	
	public MonsterDropItemConfig GetDropInfo()
	{
		return mDropItemCfg;
	}
	
	private void Awake() {
		self = transform;
		curHealth = health;
		prefabHealth = health;
		audioSource = MusicManager.instance.audio;
		// Bitmask holding only the Obstacle layer bit, for the OverlapSphere in BombAround.
		obstacleLayer = 1<<LayerMask.NameToLayer("Obstacle");
	}
	
	/// <summary>
	/// A boss still on its road when the road is pooled goes with it (AssetManager.AddToRoadPool)
	/// and leaves the ground.
	/// </summary>
	private void OnDestroy() {
		if (MonsterManager.Instance != null) MonsterManager.Instance.monsters.Remove(self);
	}
	
	public void Init(MonsterGenerator monsterGenerator = null, Transform target = null, int looptimes = 0) {
		if (target == null) {
			targetTrans = PlayerControl.Instance.transform;
		} else {
			targetTrans = target;
		}
		
		stats = BossMonsterStats.无;
		preStats = stats;
		// Restoring prefabHealth first stops the loop scaling below from building on the last
		// spawn's value.
		curHealth = health = prefabHealth;
		if (monsterGenerator != null)
		{
			// Health grows by half of generator.health per loop, capped after three loops:
			// generator health 10 with looptimes 2 gives 10*(1+1)=20, and looptimes 5 is clamped
			// to 3, giving 25.
			curHealth = monsterGenerator.health*(1+0.5f*(looptimes>3?3:looptimes));
			health = curHealth;
			attackforce = monsterGenerator.attackforce;
			if (monsterAttack != null) monsterAttack.damage = attackforce;
		}
		
		monsterTrans.localPosition = Vector3.zero;
		monsterTrans.localRotation = Quaternion.identity;
		// The model stays hidden until OnMonsterShow turns it on in 出场.
		monsterTrans.gameObject.SetActive(false);
		if (deadHideObj != null) deadHideObj.SetActive(true);
		if (attackTip != null) attackTip.SetActive(false);
		
		if (idleMoveComponent != null) {
			idleMoveComponent.Reset(true);
			
			if (monsterGenerator != null)
				idleMoveComponent.SetMoveSpeed(monsterGenerator.speed);
						
			if (idleMoveComponent.splineObstacleAttribute != null) {
				idleMoveComponent.splineObstacleAttribute.drawGizmos = false;	
			}
		}
		if (attackMoveComponent != null) {
			attackMoveComponent.Reset(true);
			
			if (monsterGenerator != null)							
				attackMoveComponent.SetMoveSpeed(monsterGenerator.speed);
			
			if (attackMoveComponent.splineObstacleAttribute != null) {
				attackMoveComponent.splineObstacleAttribute.drawGizmos = false;	
			}
		}
		
		// In any other case mDropItemCfg keeps its earlier value, whether from SetDropInfo or from
		// a previous spawn.
		if(GameDataManager.getVali(G_DataType.GE_IsGuide,false)==-2)
		{
			MakeDropInfo(looptimes);
		}
	}
	
	private void MakeDropInfo(int looptimes)
	{
		mDropItemCfg = MonsterDropManager.instance.GetDropItemConfig(monsterID,looptimes);
		// A 1502 drop can be changed into item 2 or turned into null by AdjustModelDrop, depending
		// on how much of it is already held or on the field.
		if(mDropItemCfg!=null && mDropItemCfg.ItemId==1502){
			mDropItemCfg  = AdjustModelDrop(mDropItemCfg);
		}
		
		// For monsterID 3, a drop of any item other than 2 that the player already holds is
		// swapped for 25 of item 2.
		if(mDropItemCfg!=null && monsterID==3){
			if(mDropItemCfg.ItemId!=2){
				if(ItemManager.instance.GetItem(mDropItemCfg.ItemId).Count>0){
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
		
		// Only a drop with an ItemName gets a display. The item 2 swaps have an empty name, so
		// they fall to the else branch and just clear the display while still being awarded in
		// OnDie.
		if (mDropItemCfg != null && !string.IsNullOrEmpty(mDropItemCfg.ItemName)) 
		{
			if (DropItemShowPos != null) 
			{
				// Clears whatever display a previous spawn left under DropItemShowPos.
				foreach(Transform t in DropItemShowPos)
				{
					Destroy(t.gameObject);
				}
				
				GameObject go = Instantiate(MonsterDropManager.instance.DropItemShowPrefab) as GameObject;
				go.transform.parent = DropItemShowPos;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				go.GetComponent<MonsterDropItemShow>().CreateShowItem(mDropItemCfg.ItemName);
				if(mDropItemCfg.ItemId==1502){
					// rmbNumInScene counts 1502 that is on the field but not yet collected.
					// RecycleAsset subtracts it again.
					MonsterDropManager.instance.rmbNumInScene+=mDropItemCfg.Nums;
					rmbNumAdded = mDropItemCfg.Nums;
					if(MonsterDropManager.instance.needShowHuaFeiMonsterHintSound)
						if(MonsterTypeManager.instance.GetMonsterModelType()==MonsterModelType.Normal)
					{
						MusicManager.instance.PlayMonsterFeeExist();
					}
					// The health override is looked up by the player's current count of item 1502,
					// not by the drop amount.
					if(SpecialMonsterGeneratorManager.instance!=null && SpecialMonsterGeneratorManager.instance.HuaFeiMonsterHealthConfigDict.ContainsKey(ItemManager.instance.GetItem(1502).Count))
					{
						curHealth = SpecialMonsterGeneratorManager.instance.HuaFeiMonsterHealthConfigDict[ItemManager.instance.GetItem(1502).Count].health;
						health = curHealth;
					}
				}
			}
		}else{
			if (DropItemShowPos != null) 
			{
				foreach(Transform t in DropItemShowPos)
				{
					Destroy(t.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Each test sums what is held, rmbNumInScene and this drop's Nums. In Normal mode a total of
	/// 100 or more gives way to 5 of item 2 unless GetGiveResult is true, and 85 to 99 starts
	/// BeginGetGiveResult. The second chain then runs on its own: held 40, on field 5 and Nums 10
	/// make 55, which is not 70 or more but is 50 or more with Nums of at least 10, so the drop
	/// becomes 5 of item 2. With Nums 3 the total is 48 and the drop stays. Modes other than Normal
	/// and Elegant return null.
	/// </summary>
	private MonsterDropItemConfig AdjustModelDrop(MonsterDropItemConfig mDropItemCfg){
		MonsterModelType modelType = MonsterTypeManager.instance.GetMonsterModelType();
		if(modelType==MonsterModelType.Normal){
			if((ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums) >= 100){
					if(!SpecialMonsterGeneratorManager.instance.GetGiveResult()){
						mDropItemCfg = new MonsterDropItemConfig();
						mDropItemCfg.ItemId = 2;
						mDropItemCfg.AfterLoopTimes = 0;
						mDropItemCfg.DropWeight = 1;
						mDropItemCfg.ItemName = "";
						mDropItemCfg.MonsterId = 1;
						mDropItemCfg.Nums = 5;
					}
			}else if((ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums) >= 85){
				SpecialMonsterGeneratorManager.instance.BeginGetGiveResult();
			}
					
			if((ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums) >= 70 && mDropItemCfg.Nums >= 5){
					mDropItemCfg = new MonsterDropItemConfig();
					mDropItemCfg.ItemId = 2;
					mDropItemCfg.AfterLoopTimes = 0;
					mDropItemCfg.DropWeight = 1;
					mDropItemCfg.ItemName = "";
					mDropItemCfg.MonsterId = 1;
					mDropItemCfg.Nums = 5;
			}else if((ItemManager.instance.GetItem(1502).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums) >= 50 && mDropItemCfg.Nums >= 10){
					mDropItemCfg = new MonsterDropItemConfig();
					mDropItemCfg.ItemId = 2;
					mDropItemCfg.AfterLoopTimes = 0;
					mDropItemCfg.DropWeight = 1;
					mDropItemCfg.ItemName = "";
					mDropItemCfg.MonsterId = 1;
					mDropItemCfg.Nums = 5;
			}
			return mDropItemCfg;
		}else if(modelType==MonsterModelType.Elegant){
			// In elegant mode the count is item 1505. A total of 50 or more with Nums of 10 or
			// more is tested first, so a 10+ drop never reaches the 80 test.
			if((ItemManager.instance.GetItem(1505).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums) >= 50 && mDropItemCfg.Nums >= 10){
					mDropItemCfg = new MonsterDropItemConfig();
					mDropItemCfg.ItemId = 2;
					mDropItemCfg.AfterLoopTimes = 0;
					mDropItemCfg.DropWeight = 1;
					mDropItemCfg.ItemName = "";
					mDropItemCfg.MonsterId = 1;
					mDropItemCfg.Nums = 5;
			}else if((ItemManager.instance.GetItem(1505).Count + MonsterDropManager.instance.rmbNumInScene + mDropItemCfg.Nums) >= 80 && mDropItemCfg.Nums >= 5){
					mDropItemCfg = new MonsterDropItemConfig();
					mDropItemCfg.ItemId = 2;
					mDropItemCfg.AfterLoopTimes = 0;
					mDropItemCfg.DropWeight = 1;
					mDropItemCfg.ItemName = "";
					mDropItemCfg.MonsterId = 1;
					mDropItemCfg.Nums = 5;
			}
			return mDropItemCfg;
		}
		return null;
	}
	
	public void Update() {
		// 无, 受伤 and 死亡 advance even when the game is not Running, while the other states pause.
		// 回收资源 has no case, so once it is entered the boss does nothing more here.
		switch (stats) {
		case BossMonsterStats.无:			
				CheckShow();		
			break;
		case BossMonsterStats.出场:
			if (Master.GameState == GameState.Running)
				UpdateShowAnim();
			break;
		case BossMonsterStats.待机:
			if (Master.GameState == GameState.Running)
			{
				SerchTarget();
			}
			break;
		case BossMonsterStats.追踪目标:
			if (Master.GameState == GameState.Running)
				GotoTarget();
			break;
		case BossMonsterStats.攻击:
			if (Master.GameState == GameState.Running)
				UpdateAttack();
			break;
		case BossMonsterStats.受伤:
			UpdateHurt();
			break;
		case BossMonsterStats.死亡:
			UpdateDead();
			break;
		}
	}
	
	/// <summary>
	/// Entry actions run before stats is assigned, so inside them stats still holds the state being
	/// left.
	/// </summary>
	private void EnterState(BossMonsterStats newStats) {
		switch (newStats) {
		case BossMonsterStats.出场:	
			OnMonsterShow();
			break;
		case BossMonsterStats.待机:
			// The collider is enabled only from 待机 and disabled again in OnDie.
			monsterTrans.collider.enabled = true;
			if (attackTip != null) attackTip.SetActive(true);
			animator.SetTrigger("IdleAnimTrigger");
			break;
		case BossMonsterStats.追踪目标:
			if (attackMoveComponent != null) {
				attackMoveComponent.Reset(false);
				attackMoveComponent.SetMoveTarget(targetTrans);
			}
			break;
		case BossMonsterStats.受伤:
			// Only the first hit records preStats, so hits landing during 受伤 still go back to the
			// state before the first hit, and each hit restarts the freeze timer.
			if (stats != BossMonsterStats.受伤) preStats = stats;
			freezTimer = 0;
			
			PlayHurt();
			break;
		case BossMonsterStats.死亡:
			OnDie();
			break;
		case BossMonsterStats.回收资源:
			RecycleAsset();
			break;
		}
		stats = newStats;
	}
	
	private void CheckShow() {
		if (targetTrans == null){
			targetTrans = PlayerControl.Instance.transform;
		}
		if (IsPlayerInArea(showDis)) {
			EnterState(BossMonsterStats.出场);
		}
	}
	
	private void OnMonsterShow() {
		monsterTrans.gameObject.SetActive(true);

		// 播放出场动画
		if (showAnimCount>0) {
			int animIndex = Random.Range(0, showAnimCount);	
			animator.SetInteger("ShowAnimId",animIndex);
			animator.SetTrigger("ShowAnimTrigger");
		}
		else{
			Debug.Log("展示动画数量");
		}
		if (showAudio != null && MusicManager.instance.IsMusicOn) audioSource.PlayOneShot(showAudio);
	}
	
	private void UpdateShowAnim() {
		// Waits until layer 0 is playing a state tagged ShowAnim and has passed 95% of it.
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("ShowAnim")) {
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f) {
				EnterState(BossMonsterStats.待机);	
			}
		}
	}
	
	private void SerchTarget() {
		if (idleMoveComponent != null)
			idleMoveComponent.UpdateMove();
		
		// When GE_IsGuide reads -2 the boss only idles here and never starts a chase.
		if(!(GameDataManager.getVali(G_DataType.GE_IsGuide,false)==-2)){
			if (IsPlayerInArea(alertDis)) {
				EnterState(BossMonsterStats.追踪目标);
			}  
		}
	}
	
	private void GotoTarget() {
		if (attackMoveComponent != null) {
			attackMoveComponent.UpdateMove();
		}

		animator.SetTrigger("MoveAnimTrigger");
				
		if (InAttackArea()) {
			EnterState(BossMonsterStats.攻击);
		}
	}
	
	private void UpdateAttack() {
		if (monsterAttack != null) {
			monsterAttack.UpdateAttack();
		}
	}
	
	private float freezTimer;
	
	private void UpdateHurt() {
		freezTimer+=Time.deltaTime;
		if (freezTimer>freezTime) {
			// Assigns the state directly instead of through EnterState, so the earlier state's
			// entry actions do not run again.
			stats = preStats;
		}
		
		// The sound plays once the hurt animation passes 25%. The flag clears when a new hurt
		// playback is back under 10%, so a later hit plays it again.
		if (!isPlayHurtAudio) {
			if (animator.GetCurrentAnimatorStateInfo(0).IsTag("HurtAnim")) {
				if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.25f) {
					if (hurtAudio != null) {
						if (MusicManager.instance.IsMusicOn) audioSource.PlayOneShot(hurtAudio);
					}
					isPlayHurtAudio = true;
				}
			}
		} else {
			if (animator.GetCurrentAnimatorStateInfo(0).IsTag("HurtAnim")) {
				if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.1f) {
					isPlayHurtAudio = false;
				}
			}	
		}
		
	}
	
	private void UpdateDead() {
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("DeadAnim")) {
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f) {
				EnterState(BossMonsterStats.回收资源);	
			}
			
			// The HP bar goes once the dead animation is halfway through, and recycling starts
			// past 95%; entering 回收资源 stops UpdateDead from running again.
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f) {
				HideHPBar();
			}
		}
	}
	
	private bool IsPlayerInArea(float dis) {
		bool isRunBack = PlayerControl.Instance.character.isRunBack;
		// Squared distances avoid a square root. With dis 60 the limit is 3600, so a target 50
		// units away (2500) counts as inside; while the player runs back the test flips and only
		// targets farther than dis count.
		float distance = (monsterTrans.position - targetTrans.position).sqrMagnitude;
		float areaDis = dis*dis;
		if (( isRunBack && distance > areaDis) ||
			(!isRunBack && distance < areaDis)) {
			return true;	
		} else {
			return false;	
		}
	}
	
	public bool InAttackArea() {
		return (monsterTrans.position - targetTrans.position).sqrMagnitude < attackDis * attackDis;
	}
	
	public void OnHurt(float damage) {
		// Hits are ignored at zero health and in 无, 出场, 死亡 and 回收资源.
		if (curHealth > 0) {
			if (stats == BossMonsterStats.攻击
				|| stats == BossMonsterStats.受伤
				|| stats == BossMonsterStats.追踪目标
				|| stats == BossMonsterStats.待机) {
				UpdateHealth(damage);
				if(!(GameDataManager.getVali(G_DataType.GE_IsGuide,false)==-2)){
					EnterState(BossMonsterStats.受伤);
				}
				CheckDie();
			}
		}
	}

	private void UpdateHealth(float damage) {
		curHealth -= damage;
		if (curHealth < 0) curHealth = 0;
		// With no bar assigned, one is fetched from PlayerAttackCtrl on the first hit.
		if (HPBar == null) {
			HPBar = PlayerAttackCtrl.Instance.GetHpBar().GetComponent<HPBarCtrl>();
			HPBar.gameObject.SetActive(true);
		}
		// The bar shows the fraction left, so 15 left of 20 shows 0.75.
		HPBar.SetValue(curHealth / health);
	}

	private void CheckDie() {
		if (curHealth <= 0) {
			EnterState(BossMonsterStats.死亡);
		}
	}
	
	private void OnDie() {
		monsterTrans.collider.enabled = false;
		if (dieAudio != null && MusicManager.instance.IsMusicOn) audioSource.PlayOneShot(dieAudio);
		if (DeadTip != null) {
			if (Random.RandomRange(0f, 1f) < showDeadTipRate) {
				GameObject go = (GameObject)Instantiate(DeadTip, monsterTrans.position, monsterTrans.rotation);
				Destroy(go, 1f);
			}
		}
		
		if (deadHideObj != null) deadHideObj.SetActive(false);
		if (attackTip != null) attackTip.SetActive(false);
		animator.SetTrigger("DeadAnimTrigger");
		// The boss counts for the kill goals (KillBoss), and the roads after it come from the
		// layout again.
		GameDataManager.addVal(G_DataType.CompareMonster, 1);
		// The boss counts for the kill goals (KillBoss), and the roads after it come from the
		// layout again.
		if (GroundManager.Instance.groundType == GroundType.Boss)
			GroundManager.Instance.groundType = GroundType.Normal;
		
		if (ExploreEffect != null) {
			GameObject go = (GameObject)Instantiate(ExploreEffect, ExploreEffectTrans.position, ExploreEffectTrans.rotation);
			Destroy(go, 1.5f);
		}
		
		if(GameDataManager.getVali(G_DataType.GE_IsGuide,false)==-2){
			if(mDropItemCfg!=null){
				if (DropItemShowPos != null) 
				{
					// In Elegant mode a 1502 drop is shown to the player as item 1505.
					if(MonsterTypeManager.instance.GetMonsterModelType() == MonsterModelType.Elegant && mDropItemCfg.ItemId == 1502){
						LTUIInterface.instance.ShowMonsterRewardAni(1505, mDropItemCfg.Nums,DropItemShowPos.position);
					}else{
						LTUIInterface.instance.ShowMonsterRewardAni(mDropItemCfg.ItemId, mDropItemCfg.Nums,DropItemShowPos.position);
					}
					foreach(Transform t in DropItemShowPos)
					{
						Destroy(t.gameObject);
					}
				}else{
					if(mDropItemCfg.ItemId==2){
						// The random int range has an exclusive upper bound: Nums 5 gives
						// Range(3,6), so 3 to 5. Nums 1 gives Range(0,1), which yields 0 and is
						// raised to 1.
						tempDropNums = Random.Range((mDropItemCfg.Nums*3/5),mDropItemCfg.Nums*6/5);
						if(tempDropNums==0)
							tempDropNums = 1;
					}else
						tempDropNums = mDropItemCfg.Nums;
					LTUIInterface.instance.ShowMonsterRewardAni(mDropItemCfg.ItemId, tempDropNums,monsterTrans.position);
				}
			}
		}
	}
	
	private void HideHPBar() {
		if (HPBar != null) {
			HPBar.gameObject.SetActive(false);
		}
	}
	
	public void RecycleAsset() {
		// Gives back exactly what MakeDropInfo added, and zeroing it keeps a second call from
		// taking it off again.
		MonsterDropManager.instance.rmbNumInScene -= rmbNumAdded;
		rmbNumAdded = 0;
		// bomb
		if (bombRange > 0) {
			StartCoroutine(BombAround());
		} else {
			MonsterManager.Instance.RemoveMonsterOutGround(self);
		}
	}
	
	IEnumerator BombAround() {
		// The model is hidden first. Obstacles are then hit one per frame, and removal follows the
		// last hit; with no colliders, removal happens during StartCoroutine.
		monsterTrans.gameObject.SetActive(false);
		Collider[] cols = Physics.OverlapSphere(monsterTrans.position, bombRange, obstacleLayer);
		for (int i = 0; i < cols.Length; i++) {
			// Each obstacle's hierarchy above it receives OnHurt with bombDamage; objects without
			// a receiver are skipped silently.
			cols[i].transform.SendMessageUpwards("OnHurt", bombDamage, SendMessageOptions.DontRequireReceiver);
			yield return 1;
		}

		MonsterManager.Instance.RemoveMonsterOutGround(self);
	}
	
	private string showAnimName;
	private string moveAnimName;
	private string hurtAnimName;


	private void PlayHurt() {
		animator.SetTrigger("HurtAnimTrigger");
	}
	
}
