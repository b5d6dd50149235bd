/*
 * Paces a regular monster's attacks on each UpdateAttack call. shootTimer grows by shootRate per
 * second, and every time it passes 1 a melee monster plays its attack clip or a ranged one fires a
 * bullet at the player. Melee damage lands once the clip passes attackFrame. A melee monster out
 * of range when its timer fires is removed with a MonsterDieEvent.
 */
using UnityEngine;

public class MonsterAttack : MonoBehaviour {
	public float shootRate = 1;
	public float damage = 1;

	public Animation monsterAnim;
	
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	public float attackFrame = 0.3f;
	public GameObject bulletPrefab;
	public GameObject fireParticle;
	
	private float shootCD = 1f;
	
	private Transform playerTrans;
	
	public MonsterAttakType attackType;
	public float fireDistance;
	
	private bool startAttack = false;
	
	private MonsterControl monsterCtrl;
	private float shootTimer;
	private Transform self;
	
	private void Awake() {
		self = transform;
	}
	
	private void OnEnable() {
		// Starting at 1 makes the first attack happen on the first update with positive deltaTime;
		// shootRate 0.5 then gives one attack every 2 seconds.
		shootTimer = 1;
		monsterCtrl = GetComponent<MonsterControl>();
	}
	
	public void UpdateAttack() {
		switch (attackType) {
		case MonsterAttakType.近战:
			shootTimer += Time.deltaTime * shootRate;
			if (shootTimer > 1) {
				//is play attack frame
				if (monsterCtrl.InAttackArea()) {
					startAttack = true;
					PlayAttackAnim();
					// Subtracting 1 instead of zeroing keeps any overshoot, so the pace stays at
					// shootRate.
					shootTimer--;
				} else {
					RecycleMonster();
				}
			}
			
			// startAttack marks a hit still waiting for its frame, so each swing deals damage
			// once.
			if (startAttack && monsterAnim[attackAnim.name].normalizedTime > attackFrame) {
				startAttack = false;
				if (damage > 0) {
					DoAttack();
				}
			}
			
			break;
		case MonsterAttakType.远程:
			shootTimer += Time.deltaTime * shootRate;
			if (shootTimer > 1) {
				CreateBullet();
				shootTimer--;
			}
			break;
		}
	}

	private void CreateBullet() {
		if (fireParticle != null) {
			GameObject go = Instantiate(fireParticle, self.position, self.rotation) as GameObject;
			go.transform.parent = transform;
			Destroy(go, 0.3f);
		}

		if (playerTrans == null) playerTrans = PlayerControl.Instance.transform;
		Instantiate(bulletPrefab, self.position, Quaternion.LookRotation(playerTrans.position - self.position));
	}
	
	private void PlayAttackAnim() {
		monsterAnim.Play(attackAnim.name);
		monsterAnim.PlayQueued(idleAnim.name);
	}
	
	private void DoAttack() {
		// Damage to the player is dropped while the shield is up and goes to an active defense
		// tower first; any other target gets an OnHurt message.
		if(monsterCtrl.targetTrans == PlayerControl.Instance.trans){
			if(PlayerControl.Instance.attackCtrl.isShield)
				return;
			DefenseTowerCtrl deTower = PlayerControl.Instance.attackCtrl.defenseTowerCtrl;
			if(deTower!=null && deTower.IsActive){
				deTower.OnHurt(damage);
			}else{
				GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
			}
		}
		else
			monsterCtrl.targetTrans.SendMessage("OnHurt", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	private void RecycleMonster(){
		GameEventDispatcher.dispatcherEvent(this,new MonsterDieEvent(monsterCtrl));
		MonsterManager.Instance.RemoveMonsterOutGround(self);
	}
}
