/*
 * Places a set of pooled objects at stored local transforms under this object and later returns
 * them to the pool. CreateObject sizes the objects array, and a coroutine then fetches one object
 * per frame from SpawnManager's pool by type. DestroySpawn hands them back one per frame. Two
 * editor helpers capture child transforms into the arrays and rebuild preview children from them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 物体生成器
/// </summary>
public class ObjectSpawn : MonoBehaviour
{
    public SpawnType type;
    public Vector3[] objPosition;
    public Quaternion[] objRotation;
    public Vector3[] objScale;

    public GameObject[] objects;    // 生成的物体列表

    //生成物体
    public void CreateObject()
    {
        objects = null;
        if (objPosition.Length > 0)
        {
            // There is one slot per stored position. A slot stays null when the pool returns
            // nothing.
            objects = new GameObject[objPosition.Length];
            StartCoroutine("InitObject");
        }
    }

    IEnumerator InitObject()
    {
        GameObject obj;
        for (int i = 0; i < objPosition.Length; i++)
        {
            obj = SpawnManager.Instance.GetObjectFromPool((int)type);
            if (obj != null)
            {
                obj.transform.parent = this.transform;
                obj.transform.localPosition = objPosition[i];
                obj.transform.localRotation = objRotation[i];
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                    obj.transform.localScale = objScale[i];
                else
                    obj.transform.localScale = Vector3.one;

                objects[i] = obj;
                obj.SetActive(true);
            }
            // Yielding after each object spreads spawning over frames, so six positions take six
            // frames.
            yield return 1;
        }
    }

    //销毁物体
    public void DestroySpawn()
    {
        // Does nothing when CreateObject found no positions, because objects is then null.
        if (SpawnManager.Instance != null && objects!=null ) StartCoroutine("DestroySpawnCoroutine");
    }

    IEnumerator DestroySpawnCoroutine()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            SpawnManager.Instance.AddObjectToPool(objects[i]);
            yield return 1;
        }
    }

    //编辑器相关
    [ContextMenu("GetObjectTransform")]
    public void GetObjectTransform()
    {
        // Copies every child's local transform into the three arrays, then deletes all children,
        // so the arrays become the only record of the layout. With no children, the existing
        // arrays are kept.
        int objCount = transform.childCount;
        if (objCount == 0) return;
        objPosition = new Vector3[objCount];
        objRotation = new Quaternion[objCount];
        objScale = new Vector3[objCount];

        for (int i = 0; i < objCount; i++)
        {
            objPosition[i] = transform.GetChild(i).localPosition;
            objRotation[i] = transform.GetChild(i).localRotation;
            objScale[i] = transform.GetChild(i).localScale;
        }
        while (transform.childCount>0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// 仅用于编辑器！
    /// </summary>
    public void CreateObjectInEdit()
    {
        // Skips building when any child exists, so repeated calls do not stack duplicate previews.
        if (transform.childCount > 0) return;
        if (objPosition.Length > 0)
        {
            GameObject obj;
            for (int i = 0; i < objPosition.Length; i++)
            {
                obj = SpawnManager.Instance.GetSpawnObjectInEdit(type);
                obj.transform.parent = this.transform;
                obj.transform.localPosition = objPosition[i];
                obj.transform.localRotation = objRotation[i];
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                    obj.transform.localScale = objScale[i];
                else
                    obj.transform.localScale = Vector3.one;

                obj.SetActive(true);
            }
        }
    }
}
