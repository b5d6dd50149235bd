/*
 * Pickup props on the road that hide themselves based on game state. When the player reaches one,
 * it raises a pickup event and goes back to the pool. GetProp runs its effects only once until
 * DeSerialize resets the flag. Serialize and DeSerialize copy the transform, collider radius and
 * inherited spawn settings to and from a PropSpawnInfo.
 */
using UnityEngine;
using System;

public class PropSpawn : SpawnBase
{
    public PropSpawnType propType;
    private bool isTriggered = false;
    public GameObject particle;

    public void OnEnable()
    {
        // A pet item shows only while getCurrentPetIndex returns -1. A weapon item hides once the
        // role holds a weapon.
        if (propType == PropSpawnType.PetItem)
        {
            Debug.Log("pet is  " + GameDataManager.getCurrentPetIndex());
            if (GameDataManager.getCurrentPetIndex() != -1)
            {
                gameObject.SetActive(false);
            }
        }
        if (propType == PropSpawnType.weaponItem)
        {
            if (LTUIInterface.instance.IsRoleTakeWeapon)
            {
                gameObject.SetActive(false);
            }
        }
        if (propType == PropSpawnType.PushBox)
        {
            if (LTUIInterface.instance != null)
            {
                // Push chest visibility follows the interface flag directly, both showing and
                // hiding.
                gameObject.SetActive(LTUIInterface.instance.IsShowPushChest);
                
            }
        }
    }

    public void GetProp(CharacterControl playerControl)
    {
        // Blocks repeated pickups from several trigger calls. Once set, only DeSerialize clears
        // it.
        if (!isTriggered)
        {
            Debug.LogWarning("GetProp:"+gameObject);
            isTriggered = true;

            GameEventDispatcher.dispatcherEvent(this, new CharacterGetPropEvent(playerControl, propType, duration));//我收到了道具通知了可以开启一个特效

            // The prop goes back to the pool before the type-specific effects run. The rainbow
            // road, boss-fragment chest and push-chest actions happen only for those three types.
            SpawnManager.Instance.AddObjectToPool(gameObject);

            if(propType==PropSpawnType.Flyer)
            {
                RainbowManger.instance.EnterRainbowRoad();
            }
            //如果是Boss的碎片就生成箱子
            else if (propType == PropSpawnType.petBossFrag)
            {
                if (LTUIInterface.instance != null)
                {
                    
                    LTUIInterface.instance.GenerateChest(transform.position);
                }
            }
            else if (propType == PropSpawnType.PushBox)
            {
                if (LTUIInterface.instance != null)
                {

                    LTUIInterface.instance.GetPushChest();
                }
            }
            
            if (particle != null)
            {
                // The particle is a separate object placed at the prop's pose and destroyed after
                // one second.
                GameObject go = (GameObject)GameObject.Instantiate(particle, transform.position, transform.rotation);
                GameObject.Destroy(go, 1f);
            }
        }
    }

    /// <summary>
    /// 序列化道具信息
    /// </summary>
    public PropSpawnInfo Serialize()
    {
        PropSpawnInfo info = new PropSpawnInfo();

        info.localPosition = transform.localPosition;
        info.localRotation = transform.localRotation;
        info.localScale = transform.localScale;
        info.spawnID = spawnID;
        // Requires a SphereCollider on this object. Its radius is saved and restored along with
        // the other settings.
        info.colliderRadius = GetComponent<SphereCollider>().radius;
        info.duration = duration;
        info.showRate = showRate;
        return info;
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    /// <param name="propSpawnInfo"></param>
    public void DeSerialize(PropSpawnInfo propSpawnInfo)
    {
        Transform trans = this.transform;
        trans.localPosition = propSpawnInfo.localPosition;
        trans.localRotation = propSpawnInfo.localRotation;
        trans.localScale = propSpawnInfo.localScale;
        GetComponent<SphereCollider>().radius = propSpawnInfo.colliderRadius;
        duration = propSpawnInfo.duration;
        showRate = propSpawnInfo.showRate;        
        // Clearing the flag lets a pooled prop be picked up again after it is reconfigured.
        isTriggered = false;
    }
}

[Serializable]
public class PropSpawnInfo
{
    public Vector3 localPosition;           // 本地坐标
    public Quaternion localRotation;        // 本地角度
    public Vector3 localScale;              // 本地缩放

    public int spawnID;                     // 对应生成groupID
    public float duration;                //持续时间
    public float colliderRadius = 1;        // 碰撞半径
    /// <summary>
    /// Defaults of 1 apply to entries that do not set a radius or show rate.
    /// </summary>
    public float showRate = 1;                 //出现概率
}
