/*
 * Spawns pooled objects from one prefab type at transforms kept in three parallel arrays, and
 * later returns them. CreateObject sizes objects from objPosition and starts a coroutine that
 * pulls one object per frame from SpawnManager, parents it here, places it and activates it.
 * DestroySpawn returns the objects one per frame. The context menu action bakes the current
 * children's local transforms into the arrays before deleting those children.
 */
using UnityEngine;
using System.Collections;

public class ObjectSpawn : MonoBehaviour
{
    public SpawnType type;
    public Vector3[] objPosition;
    public Quaternion[] objRotation;
    public Vector3[] objScale;
    public GameObject[] objects;

    public void CreateObject()
    {
        objects = null;
        if (objPosition.Length > 0)
        {
            objects = new GameObject[objPosition.Length];
            StartCoroutine("InitObject");
        }
    }

    IEnumerator InitObject()
    {
        for (int i = 0; i < objPosition.Length; i++)
        {
            GameObject gameObj = SpawnManager.instance.GetSpawnObject(type);
            gameObj.transform.parent = this.transform;
            gameObj.transform.localPosition = objPosition[i];
            gameObj.transform.localRotation = objRotation[i];
            // objRotation must be at least as long as objPosition. objScale is optional, and when
            // it is null or empty every object gets scale one.
            if (objScale != null && objScale.Length > 0)
            {
                gameObj.transform.localScale = objScale[i];
            }
            else
            {
                gameObj.transform.localScale = Vector3.one;
            }
            objects[i] = gameObj;
            gameObj.SetActive(true);
            yield return 1;
        }
    }

    public void DestroySpawn()
    {
        if (SpawnManager.instance != null && objects != null)
        {
            StartCoroutine("DestroySpawnCoroutine");
        }
    }

    IEnumerator DestroySpawnCoroutine()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            SpawnManager.instance.PutbackSpawnObject(objects[i]);
            yield return 1;
        }
    }

    [ContextMenu("GetObjectTransform")]
    private void GetObjectTransform()
    {
        int childCount = this.transform.childCount;
        objPosition = new Vector3[childCount];
        objRotation = new Quaternion[childCount];
        objScale = new Vector3[childCount];
        for (int i = 0; i < childCount; i++)
        {
            objPosition[i] = this.transform.GetChild(i).localPosition;
            objRotation[i] = this.transform.GetChild(i).localRotation;
            objScale[i] = this.transform.GetChild(i).localScale;
        }
        // Removes index 0 until no child remains, since each DestroyImmediate shifts the rest
        // down.
        while (this.transform.childCount > 0)
        {
            DestroyImmediate(this.transform.GetChild(0).gameObject);
        }
    }
}
