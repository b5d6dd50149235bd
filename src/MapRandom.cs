using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The road layout lists of the scenes, and the cursor that walks the current scene's list.
/// </summary>
public class MapRandom : MonoBehaviour
{
    /// <summary>
    /// Number of difficulty tiers, the length of each entry's speeds.
    /// </summary>
    public const int SPEED_NUM = 3;

    public MapContentArr[] mapContentArrList;
    /// <summary>
    /// Index of the next entry in the current scene's list.
    /// </summary>
    public int SceneMapId = 0;
    public int SceneID = 1;

    MapContentArr GetScene(int sceneID)
    {
        for (int i = 0; i < mapContentArrList.Length; i++)
        {
            if (mapContentArrList[i].SceneID == sceneID)
                return mapContentArrList[i];
        }
        return null;
    }

    /// <summary>
    /// The current scene's next entry; the list wraps round at its end.
    /// </summary>
    public MapConfig GetNextMapContent()
    {
        MapContent[] contents = GetScene(SceneID).mapContents;
        if (SceneMapId < 0 || SceneMapId >= contents.Length)
            SceneMapId = 0;
        MapContent content = contents[SceneMapId];
        SceneMapId = (SceneMapId + 1) % contents.Length;
        MapConfig config = new MapConfig();
        config.type = content.type;
        config.mapID = content.mapID;
        config.obstacleID = content.obstacleID;
        config.speeds = content.speeds;
        config.speed = content.speed;
        config.sceneID = SceneID;
        return config;
    }

    /// <summary>
    /// Moves the cursor to the first entry of mapId in the scene and hands it out; null when the
    /// scene has no such road.
    /// </summary>
    public MapConfig GotoNewSceneAndMap(int sceneId, int mapId)
    {
        MapContentArr scene = GetScene(sceneId);
        if (scene == null)
            return null;
        for (int i = 0; i < scene.mapContents.Length; i++)
        {
            if (scene.mapContents[i].type != MapType.Special && scene.mapContents[i].mapID == mapId)
            {
                SceneID = sceneId;
                SceneMapId = i;
                return GetNextMapContent();
            }
        }
        return null;
    }

    /// <summary>
    /// Number of roads in the scene's list, special entries left out.
    /// </summary>
    public int GetSceneMapCount(int sceneId)
    {
        MapContentArr scene = GetScene(sceneId);
        int count = 0;
        if (scene != null)
        {
            for (int i = 0; i < scene.mapContents.Length; i++)
            {
                if (scene.mapContents[i].type != MapType.Special)
                    count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Scene id -> road id -> how often that road appears in the scene's list.
    /// </summary>
    public Dictionary<int, Dictionary<int, RoadInfo>> GetAllMapID()
    {
        Dictionary<int, Dictionary<int, RoadInfo>> roadsByScene = new Dictionary<int, Dictionary<int, RoadInfo>>();
        for (int i = 0; i < mapContentArrList.Length; i++)
        {
            Dictionary<int, RoadInfo> roads;
            if (!roadsByScene.TryGetValue(mapContentArrList[i].SceneID, out roads))
            {
                roads = new Dictionary<int, RoadInfo>();
                roadsByScene.Add(mapContentArrList[i].SceneID, roads);
            }
            foreach (MapContent content in mapContentArrList[i].mapContents)
            {
                if (content.type == MapType.Special)
                    continue;
                RoadInfo info;
                if (!roads.TryGetValue(content.mapID, out info))
                {
                    info = new RoadInfo();
                    roads.Add(content.mapID, info);
                }
                info.num++;
            }
        }
        return roadsByScene;
    }
}
