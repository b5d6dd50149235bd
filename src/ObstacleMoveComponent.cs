/*
 * Moves an obstacle by handing each frame to one of several attribute objects, chosen by type.
 * Init calls Init on the attribute for the current type and nulls the other references. Reset runs
 * Init once, guarded by isInit, then resets that attribute, may zero the movable transform's local
 * pose, and decides whether movement starts disabled. UpdateMove steps the selected attribute, or
 * waits until the shared player transform comes close enough to enable it. The serialization
 * methods pass field-info data only to the 两点移动 and 曲线移动 attributes.
 */
using UnityEngine;

public class ObstacleMoveComponent : MonoBehaviour
{
	/// <summary>
	/// Guards Reset so that Init runs only on the first Reset, or on the first Reset after
	/// NeedReInit clears it.
	/// </summary>
	bool isInit = false;
	/// <summary>
	/// 重新初始化，这个函数，会导致第一次重置的变化失效。
	/// 本意为定数障碍物的时候，会检查障碍物的位置，角度是否在预期内，若是不在，重新调整到预期位置。这样会出现跳帧的问题。
	/// </summary>
	public void NeedReInit()
	{
		isInit = false;
	}

	/// <summary>
	/// Static, so every instance shares one player transform; UpdateMove uses it for the activation
	/// distance check.
	/// </summary>
	public static Transform playerTrans = null;

	public ObstacleComponent obstacle;
	public bool enabled;

	public Transform movableTrans;
	public Transform self;

	public ObstacleMoveType type;

	float lifetime = 0;//老是有子弹活得很久之类的，计时，强制回收

	[HideInInspector]
	public MoveObstacleAttribute moveObstacleAttribute;

	[HideInInspector]
	public WaveObstacleAttribute waveObstacleAttribute;
	
	[HideInInspector]
	public SplineObstacleAttribute splineObstacleAttribute;

	public MoveToTargetAttribute move2TargetAttribute;

	[HideInInspector]
	public CircleAttribute circleAttribute;
	/// <summary>
	/// Must run before UpdateMove: it nulls every attribute reference except the one for the
	/// current type. For 不移动 no case matches, so no attribute is initialised and none is nulled.
	/// </summary>
	public void Init()
	{
		lifetime = 0;
		self = transform;

        playerTrans = PlayerControl.Instance.transform;
		// The fallback reads ObstacleComponent from the same object, so that component must be
		// present when movableTrans is unassigned.
		if (movableTrans == null) {		
			movableTrans = GetComponent<ObstacleComponent>().obstacleTrans;
		}

		switch(type)
		{
		case ObstacleMoveType.两点移动:
			moveObstacleAttribute.Init(self, movableTrans);
			
			waveObstacleAttribute = null;
			splineObstacleAttribute = null;
			move2TargetAttribute = null;
			circleAttribute = null;
			break;
		case ObstacleMoveType.原地漂浮:
			waveObstacleAttribute.Init(self, movableTrans);
			
			moveObstacleAttribute = null;
			splineObstacleAttribute = null;
			move2TargetAttribute = null;
			circleAttribute = null;
			break;
		case ObstacleMoveType.曲线移动:
			splineObstacleAttribute.Init(self, movableTrans);
			
			moveObstacleAttribute = null;
			waveObstacleAttribute = null;
			move2TargetAttribute = null;
			circleAttribute = null;
			break;
		case ObstacleMoveType.向目标移动:
			move2TargetAttribute.Init(self, movableTrans);
           
			moveObstacleAttribute = null;
			waveObstacleAttribute = null;
			splineObstacleAttribute = null;
			circleAttribute = null;
			break;
		case ObstacleMoveType.圆形移动:
			move2TargetAttribute = null;
			moveObstacleAttribute = null;
			waveObstacleAttribute = null;
			splineObstacleAttribute = null;
			circleAttribute.Init(self, movableTrans);
			break;
		}
		// Subclass hook that runs after the attribute's Init, so overrides can change settings the
		// activation check in Reset reads.
		Inited();
	}

	public virtual void Inited(){}
	
	/// <summary>
	/// Each call resets the current type's attribute; 向目标移动 and 不移动 have no Reset case here.
	/// </summary>
	public void Reset(bool resetPos = true)
	{
		if (!isInit)
		{
			Init();
			isInit = true;
		}

		switch(type)
		{
		case ObstacleMoveType.两点移动:
			moveObstacleAttribute.Reset();
			break;
		case ObstacleMoveType.曲线移动:
			splineObstacleAttribute.Reset();
			break;
		case ObstacleMoveType.原地漂浮:
			waveObstacleAttribute.Reset();
			break;
		case ObstacleMoveType.圆形移动:
			circleAttribute.Reset ();
			break;
		}

		if (resetPos)
		{
			// 两点移动 and 不移动 keep their current local pose; the other types go back to the local
			// origin with identity rotation.
			if (type != ObstacleMoveType.不移动 && type != ObstacleMoveType.两点移动)
			{	
				movableTrans.localPosition = Vector3.zero;
				movableTrans.localRotation = Quaternion.identity;
			}
		}

		// Example: a 两点移动 obstacle with needActive true and ActiveDistance 10 starts disabled,
		// while ActiveDistance 0 or needActive false starts it enabled at once.
		if( ( type == ObstacleMoveType.两点移动 && moveObstacleAttribute.needActive && moveObstacleAttribute.ActiveDistance>0 ) || 
		   (type == ObstacleMoveType.曲线移动 && splineObstacleAttribute.needActive && splineObstacleAttribute.ActiveDistance>0))
		{
			enabled = false;
		}
		else{
			enabled = true;
		}
	}
	
	public void UpdateMove()
	{
		if (enabled) {
			if(GameDataManager.getVali(G_DataType.MSG_REMOVE, false)== -2)
			{
				// Counts seconds only while enabled and while the MSG_REMOVE value reads -2; at 40
				// seconds the count returns to 0 and recycling is attempted.
				lifetime += Time.deltaTime;
				if(lifetime >= 40f && GameDataManager.getVali(G_DataType.MSG_REMOVE, false) == -2)
				{
					lifetime = 0;
					// The recycle goes through MonsterControl, so a plain obstacle without that
					// component is not recycled from this path.
					MonsterControl monster = gameObject.GetComponent<MonsterControl> ();
					if (monster != null)
						monster.RecycleAsset ();
				}
			}
			switch(type)
			{
			case ObstacleMoveType.两点移动:
				moveObstacleAttribute.Update();
				break;
			case ObstacleMoveType.原地漂浮:
				waveObstacleAttribute.Update();
				break;
			case ObstacleMoveType.曲线移动:
				splineObstacleAttribute.Update();
				break;
			case ObstacleMoveType.向目标移动:
				move2TargetAttribute.Update();
				break;
			case ObstacleMoveType.圆形移动:
				circleAttribute.Update();
				break;
			}
		}
		else if (playerTrans != null) {
			//when the player is close to the target position, active it.
			switch(type)
			{
			case ObstacleMoveType.两点移动:
				// Compares squared lengths to skip a square root: with ActiveDistance 10, the
				// obstacle enables once the squared distance drops below 100, that is, closer than
				// 10 units.
				if (Vector3.SqrMagnitude(movableTrans.position - playerTrans.position) < moveObstacleAttribute.ActiveDistance * moveObstacleAttribute.ActiveDistance)
				{
					enabled = true;
				}
				break;
			case ObstacleMoveType.曲线移动:
				if (Vector3.SqrMagnitude(movableTrans.position - playerTrans.position) < splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
				{
					enabled = true;
				}
				break;
			}
		}

        // Refetches the shared transform while it is still null, so a later call can run the
        // activation check.
        if (playerTrans == null)
            playerTrans = PlayerControl.Instance.trans;
	}

	/// <summary>
	/// Has effect only while move2TargetAttribute is set; Init nulls it for every type except
	/// 向目标移动.
	/// </summary>
	public void SetMoveTarget(Transform target)
	{
		if (move2TargetAttribute != null)
		{
			move2TargetAttribute.target = target;
		}
	}

	public void SetMoveSpeed(float speed)
	{
		// 原地漂浮, 圆形移动 and 不移动 have no case, so the speed is ignored for them.
		switch(type)
		{
		case ObstacleMoveType.两点移动:
			moveObstacleAttribute.Speed = speed;
			break;
		case ObstacleMoveType.曲线移动:
			splineObstacleAttribute.speed = speed;
			break;
		case ObstacleMoveType.向目标移动:
			move2TargetAttribute.speed = speed;
			break;
		}
	}

	/// <summary>
	/// 躺在数组中的所有参数注册到编辑器字段中
	/// </summary>
	/// <param name="fieldInfo">Field info.</param>
	public void Serialized(ObstacleComponentFieldInfo fieldInfo)
	{
		switch(type)
		{
		case ObstacleMoveType.曲线移动:
			splineObstacleAttribute.Serialized(fieldInfo);
			break;
		case ObstacleMoveType.两点移动:
			moveObstacleAttribute.Serialized(fieldInfo);
			break;
		}
	}

	/// <summary>
	/// 编辑器绘制相关参数
	/// </summary>
	/// <returns>The serialized.</returns>
	public MoveComponentFieldInfo Serialized()
	{
		return MoveComponentFieldInfo.CreateFieldInfo(this);
	}

	/// <summary>
	/// 从数组当中初始化所有参数
	/// </summary>
	/// <param name="obsInfo">Obstacle info.</param>
	public void Deserialize(ObstacleComponentFieldInfo obsInfo)
	{
		// Only 两点移动 and 曲线移动 read data from field info; other types keep their current values.
		switch(type)
		{
		case ObstacleMoveType.两点移动:
			moveObstacleAttribute.Deserialize(obsInfo);
			break;
		case ObstacleMoveType.曲线移动:
			splineObstacleAttribute.Deserialize(obsInfo, transform);
			break;
		}
	}

	/// <summary>
	/// 从编辑器当中初始化所有参数
	/// </summary>
	/// <param name="fieldInfo">Field info.</param>
	public void Deserialize(MoveComponentFieldInfo fieldInfo)
	{
		fieldInfo.SetFieldInfoData(this, transform);
	}
	
	public void OnDrawGizmos()
	{
		// Draws only in edit mode; self is filled in here because Init may not have run yet.
		if (Application.isPlaying)
			return;

		if (type == ObstacleMoveType.两点移动 && moveObstacleAttribute != null)
		{
			moveObstacleAttribute.DrawGizmos(movableTrans);
		}
		else if (type == ObstacleMoveType.曲线移动)
		{
			if (self == null)
				self = transform;

			splineObstacleAttribute.DrawGizmos(self);
		}
		else if(type == ObstacleMoveType.圆形移动)
		{
			if (self == null)
				self = transform;
			
			circleAttribute.DrawGizmos(self);
		}
	}
}

public class MonsterAttackMoveComponent : ObstacleMoveComponent
{
	/// <summary>
	/// Runs inside Init, before Reset's activation check, so needActive is false there and these
	/// objects start enabled whatever their ActiveDistance.
	/// </summary>
	public override void Inited ()
	{
		if (moveObstacleAttribute != null)
			moveObstacleAttribute.needActive = false;
		
		if (splineObstacleAttribute != null)
			splineObstacleAttribute.needActive = false;
	}
}
