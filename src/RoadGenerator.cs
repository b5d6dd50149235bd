/*
 * Editor menu action that ensures Obstacles and Ground components exist on this object, adding any
 * that are missing. It then builds the obstacle groups before the road line.
 */
using UnityEngine;

public class RoadGenerator : MonoBehaviour
{
    [ContextMenu("初始化道路信息")]
    public void InitRoad()
    {
        //InitObstacleGroup
        Obstacles obstacleComponent = GetComponent<Obstacles>();
        if (obstacleComponent == null)
        {
            obstacleComponent = gameObject.AddComponent<Obstacles>();
        }
        obstacleComponent.InitObstacleGroups();


        //InitGround
        Ground groundComponent = GetComponent<Ground>();
        if (groundComponent == null)
        {
            groundComponent = gameObject.AddComponent<Ground>();
        }
        groundComponent.InitRoadLine();
    }

}
