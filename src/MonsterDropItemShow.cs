/*
 * Builds the model shown above a monster for its drop. Awake indexes the prefabs by name, and
 * CreateShowItem instantiates the named one, swapping a "yuan" name for "zuanshi" under the
 * Elegant model. Update keeps this object facing the main camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterDropItemShow : MonoBehaviour {

    public GameObject[] DropItemPrefabs;
    [HideInInspector]
    public Dictionary<string, GameObject> DropItemPrefabDict;

    public float Scale = 3f;
    private Vector3 angel = new Vector3(0, 180, 0);

    private GameObject showItem;
    void Awake()
    {
        DropItemPrefabDict = new Dictionary<string, GameObject>();
        for (int i = 0; i < DropItemPrefabs.Length; i++)
        {
            // Duplicate prefab names make Add throw.
            DropItemPrefabDict.Add(DropItemPrefabs[i].name, DropItemPrefabs[i]);
        }

        showItem = null;
    }

    public void CreateShowItem(string name)
    {
        MonsterModelType type = MonsterTypeManager.instance.GetMonsterModelType();
        // Suffix checks turn "5yuan" into "5zuanshi" and "10yuan" into "10zuanshi"; the result
        // must match a prefab name or the lookup throws.
        if (type == MonsterModelType.Elegant && name.Substring(1) == "yuan")
        {
            name = name.Substring(0, 1) + "zuanshi";
        }
        else if (type == MonsterModelType.Elegant && name.Substring(2) == "yuan")
        {
            name = name.Substring(0, 2) + "zuanshi";
        }

        showItem = Instantiate(DropItemPrefabDict[name]) as GameObject;
        showItem.transform.parent = transform;
        showItem.transform.localPosition = Vector3.zero;

        showItem.transform.localScale = new Vector3(Scale, Scale, Scale);

        showItem.transform.localEulerAngles = angel;
    }

    void Update()
    {
        if (showItem != null)
        {
            // Turns the parent, this object, toward the main camera each frame.
            showItem.transform.parent.LookAt(Camera.main.transform);
        }
    }
}
