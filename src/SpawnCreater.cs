/*
 * Editor tool, also running in edit mode, that lays out a group's pickup coins along a spline
 * through placed control points. The control points live as child transforms. HideSplineController
 * saves their local positions and deletes them, and ShowSpineController recreates them.
 * CreateSpawn instantiates goldNum copies of the group's pickup prefab at evenly spaced spline
 * times. OnDrawGizmos previews that spacing with coin icons and also rebuilds the interpolator
 * that CreateSpawn samples.
 */
using UnityEngine;

/// <summary>
/// 金币生成类
/// </summary>
[RequireComponent(typeof(PickupSpawnGroup))]
[ExecuteInEditMode]
public class SpawnCreater : MonoBehaviour
{
    private SpawnSplineController splineController = new SpawnSplineController();
    private SpawnSplineInterpolator splineInterpolator = new SpawnSplineInterpolator();

    [HideInInspector]
    public GameObject goldPrefab;
    [HideInInspector]
    public int goldNum = 10;
    [HideInInspector]
    public bool isHideSpline = false;
    [HideInInspector]
    public bool isCreatedGold = false;

    public Transform[] splinePoints;
    [HideInInspector]
    public GameObject[] golds;  //生成的金币

    public Vector3[] splinePointsPos;


    void Awake()
    {
        // Re-creates either helper if it is null, and resets both flags whenever the component
        // wakes.
        if (splineController == null)
        {
            splineController = new SpawnSplineController();
        }

        if (splineInterpolator == null)
        {
            splineInterpolator = new SpawnSplineInterpolator();
        }

        isHideSpline = false;
        isCreatedGold = false;
    }

    /// <summary>
    /// 设置控制点
    /// </summary>
    /// <param name="trans"></param>
    public void SetupSplineController(Transform[] trans)
    {
        splineController.SetupSplineController(trans);
        // The same array is kept here and in the controller, so a change to one shows in the
        // other.
        splinePoints = trans;
    }

    /// <summary>
    /// 隐藏样条线
    /// </summary>
    public void HideSplineController()
    {
        if (splinePoints != null)
        {
            // Local positions are saved before the point objects are destroyed, so
            // ShowSpineController can rebuild them. The controller loses its point list.
            splinePointsPos = new Vector3[splinePoints.Length];
            for (int i = 0; i < splinePoints.Length; i++)
            {
                splinePointsPos[i] = splinePoints[i].localPosition;
            }

            ClearSplineController();
        }
        isHideSpline = true;
        splineController.drawGizmos = false;
    }

    /// <summary>
    /// 显示样条线
    /// </summary>
    public void ShowSpineController()
    {
        if (splinePointsPos != null)
        {
            splinePoints = new Transform[splinePointsPos.Length];
            for (int i = 0; i < splinePoints.Length; i++)
            {
                GameObject point = new GameObject();
                point.name = "point_" + i;
                point.transform.parent = this.transform;
                point.transform.localPosition = splinePointsPos[i];
                // Recreated points get a fixed 90 degree rotation about X, not their earlier
                // rotation.
                point.transform.localRotation = Quaternion.Euler(90, 0, 0);
                splinePoints[i] = point.transform;
            }

            SetupSplineController(splinePoints);
        }
        isHideSpline = false;
        splineController.drawGizmos = true;
    }

    /// <summary>
    /// 清除样条线控制点
    /// </summary>
    public void ClearSplineController()
    {
        splineController.Clear();
        if (splinePoints != null)
        {
            for (int i = 0; i < splinePoints.Length; i++)
                DestroyImmediate(splinePoints[i].gameObject);
            splinePoints = null;
        }
    }

    public Transform[] GetSplinePoints()
    {
        return splinePoints;
    }

    /// <summary>
    /// 生成物体~
    /// </summary>
    public bool CreateSpawn()
    {
        int spawnID = GetComponent<PickupSpawnGroup>().spawnID;
        // spawnID is a 1-based index into SpawnManager.pickups, so spawnID 3 uses pickups[2]. A
        // zero, negative or too-large ID leaves no prefab, and the method returns false.
        if ( SpawnManager.Instance != null && SpawnManager.Instance.pickups != null && spawnID <= SpawnManager.Instance.pickups.Length && spawnID > 0 && SpawnManager.Instance.pickups[spawnID - 1] != null)
        {
            goldPrefab = SpawnManager.Instance.pickups[spawnID - 1];
        }
        else
        {
            goldPrefab = null;
        }

        if (goldPrefab != null)
        {
            if (goldNum > 0)
            {
                Debug.Log("goldNum:" + goldNum);
                golds = new GameObject[goldNum];

                if (goldNum == 1)
                {
                    Vector3 pos = this.transform.position;           //1.0 获得平滑过渡点
                    Quaternion rot = this.transform.rotation;        //1.1 获得平滑过渡点的朝向 
                    golds[0] = (GameObject)(GameObject.Instantiate(goldPrefab, pos, rot));
                    golds[0].transform.parent = this.transform;
                }
                else
                {
                    for (int i = 0; i < goldNum; i++)
                    {
                        // Times are evenly spaced and include both ends. With 5 coins, t is 0,
                        // 0.25, 0.5, 0.75 and 1, so with the default Duration of 10 the samples
                        // fall at 0, 2.5, 5, 7.5 and 10.
                        float t = i * 1.0f / (goldNum - 1);
                        Vector3 pos = this.transform.position;           //1.0 获得平滑过渡点
                        Quaternion rot = this.transform.rotation;        //1.1 获得平滑过渡点的朝向   
                        // With fewer than three control points, every coin uses this object's own
                        // position and rotation. The interpolator sampled here is built in
                        // OnDrawGizmos through Setup, so a gizmo pass with the current points must
                        // run first.
                        if (splineController.mTransforms != null && splineController.mTransforms.Length > 2)
                        {
                            pos = splineController.getPointAtTime(t * splineController.Duration);
                            rot = splineController.GetQuaternionAtTime(t * splineController.Duration);
                        }
                        golds[i] = (GameObject)(GameObject.Instantiate(goldPrefab, pos, rot));
                        golds[i].transform.parent = this.transform;
                    }
                }

                isCreatedGold = true;
                return true;
            }
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 获取金币子节点位置信息
    /// </summary>
    public Transform[] GetGolds()
    {
        int goldCount = transform.childCount;
        Transform[] goldNode = new Transform[goldCount];
        for (int i = 0; i < goldCount; i++)
        {
            // Looks up children named Gold1 to GoldN, where N is the child count. A missing name
            // leaves a null entry.
            goldNode[i] = transform.FindChild("Gold" + (i + 1));
        }
        return goldNode;
    }

    /// <summary>
    /// 清除子节点~
    /// </summary>
    public void ClearSpawns()
    {
        if (golds != null)
            for (int i = 0; i < golds.Length; i++)
            {
                if (golds[i] != null)
                    DestroyImmediate(golds[i].gameObject);
            }
        golds = null;

        // Also deletes every other child, spline point objects included: their positions are
        // kept first and the spline hidden, as HideSplineController does.
        if (splinePoints != null)
            HideSplineController();
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

        isCreatedGold = false;
    }

    public void Clear()
    {
        // Points are destroyed and the saved positions dropped, so the spline cannot be restored
        // afterward. ClearSpawns then finds no points to hide.
        if (splinePoints != null)
        {
            for (int i = 0; i < splinePoints.Length; i++)
                DestroyImmediate(splinePoints[i].gameObject);
            splinePoints = null;
        }

        if (splinePointsPos != null)
            splinePointsPos = null;

        ClearSpawns();
        ClearSplineController();
    }

    void OnDrawGizmos()
    {
        if (isHideSpline) return;

        if (splinePoints != null && splinePoints.Length > 0)
        {
            if (splinePoints.Length > 1)
            {
                // The controller is re-fed and the interpolator rebuilt on every gizmo draw.
                // Moving a point therefore updates both the preview and the positions CreateSpawn
                // will use.
                splineController.SetupSplineController(splinePoints);
                splineController.Setup(true, splineInterpolator);
            }

            if (goldNum == 1)
            {
                Gizmos.DrawIcon(this.transform.position, "coin.png", true);
            }
            else
            {
                for (int i = 0; i < goldNum; i++)
                {
                    float t = i * 1.0f / (goldNum - 1);
                    Vector3 pos = this.transform.position;           //1.0 获得平滑过渡点
                    // The preview samples the spline whenever there are two or more points, while
                    // CreateSpawn samples only with more than two.
                    if (splinePoints.Length > 1)
                    {
                        pos = splineController.getPointAtTime(t * splineController.Duration); //1.1.1总长度
                    }
                    Gizmos.DrawIcon(pos, "coin.png", true);
                }
            }
            
            splineController.OnDrawGizmos();
        }
    }
}
