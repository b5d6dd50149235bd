/*
 * Animation-event receiver: DoAttack dispatches a CharacterGetHurtEvent with the linked
 * MonsterControl's attack damage; EndAttack only logs and EndHurt does nothing.
 */
using UnityEngine;

public class MonsterAnimReceiver : MonoBehaviour {
	public MonsterControl monsterCtrl;
	
	public void DoAttack(int attackId) {
		Debug.Log("DoAttack : " + attackId);
		GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(monsterCtrl.monsterAttack.damage,true));
	}

	public void EndAttack() {
		Debug.Log("EndAttack ");
	}

	public void EndHurt() {
		
	}
}
