/*
 * Places pooled obstacles under this object from a saved list of per-object attributes, and later
 * returns them to the pool. CreateObject sizes the objects array and starts a coroutine that takes
 * one object per frame from SpawnManager. It applies the recorded local transform to each object
 * and, when the object has an ObstacleMotorCS, also copies its motion settings. DestroySpawn hands
 * the same objects back, one per frame. The context menu action records the current children into
 * objAttribute and then deletes them, so a layout placed by hand is baked into data.
 */
using UnityEngine;
using System.Collections;

public class MoveObjectSpawn : MonoBehaviour
{
    public SpawnType type;
    public ObstacleMotorAttribute[] objAttribute;
    public GameObject[] objects;

    public void CreateObject()
    {
        // Cleared first so that DestroySpawn finds nothing to return when objAttribute is empty.
        objects = null;
        if (objAttribute.Length > 0)
        {
            objects = new GameObject[objAttribute.Length];
            // The coroutine is started by name, so the method must keep the name InitObject.
            StartCoroutine("InitObject");
        }
    }

    IEnumerator InitObject()
    {
        for (int i = 0; i < objAttribute.Length; i++)
        {
            // Every pull uses the same type, so all objects of this spawner come from one prefab.
            GameObject gameObj = SpawnManager.instance.GetSpawnObject(type);
            gameObj.transform.parent = this.transform;
            gameObj.transform.localPosition = objAttribute[i].localPosition;
            gameObj.transform.localRotation = objAttribute[i].localRotation;
            gameObj.transform.localScale= objAttribute[i].localScale;
            objects[i] = gameObj;

            // Motion settings are copied only when the object carries an ObstacleMotorCS;
            // position, rotation and scale are applied in every case.
            ObstacleMotorCS obstacleMotor = gameObj.GetComponent<ObstacleMotorCS>();
            if (obstacleMotor != null)
            {
                obstacleMotor.PointA = objAttribute[i].PointA;
                obstacleMotor.pointA = objAttribute[i].pointA;
                obstacleMotor.PointB = objAttribute[i].PointB;
                obstacleMotor.pointB = objAttribute[i].pointB;
                obstacleMotor.Speed = objAttribute[i].Speed;
                obstacleMotor.MinDis = objAttribute[i].MinDis;
                obstacleMotor.RoationSmooth = objAttribute[i].RoationSmooth;
            }
            gameObj.SetActive(true);
            // Yields after each object, so a list of 6 entries is spread over 6 frames.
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
            // Each object goes back to SpawnManager's pool, one per frame.
            SpawnManager.instance.PutbackSpawnObject(objects[i]);
            yield return 1;
        }
    }

    /// <summary>
    /// Run from the component's inspector context menu.
    /// </summary>
    [ContextMenu("GetObjectTransform")]
    private void GetObjectTransform()
    {
        int childCount = this.transform.childCount;
        objAttribute = new ObstacleMotorAttribute[childCount];
        for (int i = 0; i < childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            objAttribute[i]=new ObstacleMotorAttribute();

            objAttribute[i].localPosition = child.localPosition;
            objAttribute[i].localRotation = child.localRotation;
            objAttribute[i].localScale = child.localScale;

            ObstacleMotorCS obstacleMotor = child.gameObject.GetComponent<ObstacleMotorCS>();
            if (obstacleMotor != null)
            {
                objAttribute[i].PointA = obstacleMotor.PointA;
                objAttribute[i].pointA = obstacleMotor.pointA;
                objAttribute[i].PointB = obstacleMotor.PointB;
                objAttribute[i].pointB = obstacleMotor.pointB;
                Debug.Log(obstacleMotor.Speed);
                objAttribute[i].Speed = obstacleMotor.Speed;
                objAttribute[i].MinDis = obstacleMotor.MinDis;
                objAttribute[i].RoationSmooth = obstacleMotor.RoationSmooth;
            }
        }
        // Children are deleted only after all attributes are copied. Index 0 is removed on each
        // pass because the child count shrinks after every delete.
        while (this.transform.childCount > 0)
        {
            DestroyImmediate(this.transform.GetChild(0).gameObject);
        }
    }
}
