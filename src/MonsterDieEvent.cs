/*
 * Death event under the lowercase constant name; one constructor fills monsterCtrl and the other
 * obstacleComp, while the unfilled field and type keep their defaults.
 */
using UnityEngine;

class MonsterDieEvent : GameEvent {
	public const string name = "MONSTER_DIE_EVENT";
	public MonsterControl monsterCtrl;
	public ObstacleComponent obstacleComp;
	public StatisticsType type;

	public MonsterDieEvent(MonsterControl monsterCtrl) : base (name)
	{
		this.monsterCtrl = monsterCtrl;
	}

	public MonsterDieEvent(ObstacleComponent obstacleComp) : base(name)
	{
		this.obstacleComp = obstacleComp;
	}
}
