using UnityEngine;

/// <summary>
/// The NPC the player chases in CatchNPC levels and in the activity: it comes in npcShowDistance
/// ahead of the player and runs along the track slower than the player, who catches it on
/// reaching it.
/// </summary>
public class NPCManager : MonoBehaviour
{
    public static NPCManager Instance;

    /// <summary>
    /// The activity's NPC; in a level, LevelInfo gives the prefab and the distance.
    /// </summary>
    public GameObject prefab;
    public float npcShowDistance = 200;
    public int npcID = 1;
    /// <summary>
    /// The NPC's speed as a part of the player's.
    /// </summary>
    public float speedRate = 0.8f;

    [HideInInspector]
    public GameObject npc;
    CharacterControl npcCtrl;
    bool isCaught;

    void Awake()
    {
        Instance = this;
    }

    public void Init(LevelInfo info = null)
    {
        if (info != null)
        {
            prefab = info.prefab;
            npcShowDistance = info.npcShowDistance;
        }
        Transform player = PlayerControl.Instance.transform;
        npc = (GameObject)Instantiate(prefab, player.position + player.forward * npcShowDistance, player.rotation);
        // Running on the track does not make the NPC's road the current one.
        npcCtrl = npc.AddComponent<CharacterControl>();
        npcCtrl.changeCurGround = false;
        isCaught = false;
    }

    /// <summary>
    /// CatchNPC levels: the catch counts as CompareMonster, which LevelModelManager judges.
    /// </summary>
    public void Logic()
    {
        if (Chase())
            GameDataManager.addVal(G_DataType.CompareMonster, 1);
    }

    public void ActivityLogic()
    {
        if (Chase())
            ActivityManager.Instance.PlayerCatchNPC(npcID);
    }

    /// <summary>
    /// Moves the NPC along the track; true in the frame the player reaches it.
    /// </summary>
    bool Chase()
    {
        if (isCaught)
            return false;
        Transform npcTrans = npc.transform;
        Vector3 dir = GroundManager.Instance.GetMoveDirection(npcTrans.position, npcCtrl).direct.normalized;
        npcTrans.position += dir * PlayerControl.Instance.characterState.speed * speedRate * Time.deltaTime;
        if (dir != Vector3.zero)
            npcTrans.rotation = Quaternion.LookRotation(dir);
        Transform player = PlayerControl.Instance.transform;
        isCaught = Vector3.Dot(npcTrans.position - player.position, player.forward) <= 0;
        return isCaught;
    }
}
