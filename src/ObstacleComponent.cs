using UnityEngine;

/// <summary>
/// An obstacle on the road: its id in SpawnManager's prefabs, what touching it does, its award and
/// sound, and the mover that drives it. ObstacleGroup places it from its saved info.
/// </summary>
public class ObstacleComponent : MonoBehaviour
{
    public int obstacleID;
    public Transform obstacleTrans;
    public TriggerResult triggerResult;
    public StatisticsType staticsticsType;
    public float showRate = 1;
    public GameObject award;
    public AudioClip triggerAudio;

    private ObstacleMoveComponent moveComponent;

    public Transform ObstacleTrans
    {
        get { return obstacleTrans; }
    }

    void Awake()
    {
        if (obstacleTrans == null)
            obstacleTrans = transform;
        moveComponent = GetComponent<ObstacleMoveComponent>();
    }

    /// <summary>
    /// Called each time the obstacle is shown: the moving part (switched off if it was cleared) on
    /// again and back at its start.
    /// </summary>
    public void Init()
    {
        obstacleTrans.gameObject.SetActive(true);
        if (moveComponent != null)
            moveComponent.Reset();
    }

    void Update()
    {
        if (moveComponent != null && Master.IsGameRun)
            moveComponent.UpdateMove();
    }

    public ObstacleComponentFieldInfo Serialized()
    {
        ObstacleComponentFieldInfo info = new ObstacleComponentFieldInfo();
        info.obstacleID = obstacleID;
        info.localPosition = transform.localPosition;
        info.localRotation = transform.localRotation;
        info.localScale = transform.localScale;
        info.showRate = showRate;
        ObstacleMoveComponent mover = GetComponent<ObstacleMoveComponent>();
        if (mover != null)
            mover.Serialized(info);
        return info;
    }

    public void Deserialize(ObstacleComponentFieldInfo info)
    {
        transform.localPosition = info.localPosition;
        transform.localRotation = info.localRotation;
        transform.localScale = info.localScale;
        showRate = info.showRate;
        ObstacleMoveComponent mover = GetComponent<ObstacleMoveComponent>();
        if (mover != null)
            mover.Deserialize(info);
    }

    /// <summary>
    /// The award left where the obstacle was cleared; it goes after a second.
    /// </summary>
    public void CreateAward()
    {
        if (award != null)
            Destroy(Instantiate(award, obstacleTrans.position, obstacleTrans.rotation), 1f);
    }

    public void PlayTriggerAudio()
    {
        if (triggerAudio != null && MusicManager.instance != null && MusicManager.instance.IsMusicOn)
            MusicManager.instance.audio.PlayOneShot(triggerAudio);
    }
}
