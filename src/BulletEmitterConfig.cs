/*
 * Holds one fire point's settings for every weapon level in parallel arrays indexed by curLevel -
 * 1. Its shoot timer is filled at the current level's rate and emptied by one per shot. Init
 * switches the visible fire point and copies the level's animator speed and damage; Upgrade calls
 * it after raising the level.
 */
using UnityEngine;

[System.Serializable]
public class BulletEmitterConfig {

	public static int MaxLevel = 5;

	public Transform[] firePoints; // 发射孔
	public Animator[] firePointAnims;
	public float[] firePointAnimSpeeds;
	public GameObject[] fireParticles;
	public GameObject[] bulletPrefabs;
	public float[] showRates;

	public int level;
	public float shootTimer;
	public float bulletDamage;
	
	//初始化array
	public void Allocate()
	{
		// Every per-level array gets MaxLevel slots, one for each level from 1 through 5.
		firePoints = new Transform[MaxLevel];
		firePointAnims = new Animator[MaxLevel];
		firePointAnimSpeeds = new float[MaxLevel];
		fireParticles = new GameObject[MaxLevel];
		bulletPrefabs = new GameObject[MaxLevel];
		showRates = new float[MaxLevel];
		isAllocate = true;
	}
	
	/// <summary>
	/// 初始化，变化配置
	/// </summary>
	public BulletEmitterConfigBehavior Init(int level)
	{
		// curLevel takes the value before the range check; a level outside 1..MaxLevel leaves
		// everything else unchanged.
		curLevel = level;
		if(curLevel <= 0 || curLevel > MaxLevel)
		{
			return null;
		}
		else
		{
			// All level fire points are hidden first, so only the current level's stays active.
			for(int i=0;i<firePoints.Length;i++)
			{
				if(firePoints[i]!=null && firePoints[i].gameObject != null)
					firePoints[i].gameObject.SetActive(false);
			}

			if(firePoint!=null && firePoint.gameObject!=null)
				firePoint.gameObject.SetActive(true);

			if(firePointAnims[curLevel-1]!=null)
				firePointAnims[curLevel-1].speed = firePointAnimSpeeds[curLevel-1];
			
			curShowRate = showRates[curLevel-1];
			
			if(bulletPrefabs[curLevel-1]!=null)
			{
				// Damage comes from the Bullet component on the level's prefab.
				bulletDamage = bulletPrefabs[curLevel-1].GetComponent<Bullet>().damage;
			}
		}
		
		return null;
	}
	
    public bool CanFire()
    {
        // With a rate of 4, the timer reaches 1 after a quarter second; Fire or the emitter then
        // takes one unit off and keeps any excess.
        shootTimer += Time.deltaTime * showRates[curLevel-1];
        return shootTimer >= 1;
    }
    public void Fire()
    {
        if (firePointAnim!=null)
			firePointAnim.SetTrigger("FireTrigger");
        shootTimer--;	
    }
	
	/// <summary>
	/// 升级
	/// </summary>
	public void Upgrade()
	{
		if(curLevel < MaxLevel)
		{
			curLevel++;
			// Init shows the new level's fire point alone and sets its animator speed and bullet
			// damage.
			Init(curLevel);
		}
	}
	
	/// <summary>
	/// 升级多级
	/// </summary>
	public void Upgrade(int level)
	{
		// Never lowers the level: with curLevel 3, a request for 1 stays at 3 and a request for 9
		// becomes 5.
		level = Mathf.Clamp(level, curLevel,MaxLevel);
		curLevel = level;
		Init(curLevel);
	}
	
	/// <summary>
	/// These accessors read the current level's slot, so curLevel must stay within 1..MaxLevel.
	/// </summary>
	public Transform firePoint
	{
		get 
		{ 
			return firePoints[curLevel - 1]; 
		}
	}
	
	public Animator firePointAnim
	{
		get 
		{ 
			return firePointAnims[curLevel - 1]; 
		}
	}
	
	public float firePointAnimSpeed
	{
		get 
		{ 
			return firePointAnimSpeeds[curLevel - 1]; 
		}
	}

	
	public GameObject fireParticle
	{
		get 
		{ 
			return fireParticles[curLevel - 1]; 
		}
	}
	
	public GameObject bulletPrefab
	{
		get 
		{ 
			return bulletPrefabs[curLevel - 1]; 
		}
	}

	public float showRate
	{
		get 
		{ 
			return showRates[curLevel - 1];
		}
	}
	
	public bool isAllocate = false;

	private int curLevel = 1;
	private float curShowRate = 1;
}
