/*
 * Places a pooled shark or dolphin head on this road piece when the piece is enabled. This happens
 * only after the player has beaten a boss, and then only on every third such enable.
 * DestroyThisItem hands the head back to the pool.
 */
using UnityEngine;
using System;



public class DriverProp : MonoBehaviour
{

    public SpawnType type = SpawnType.ShaYuTou;

    public GameObject curDraiverItemObj;
    public PowerUpItemType curItemType;
    bool isAct = false;
    private float updateTime = 1f;

    private float curTime;

    void OnEnable()
    {
        if (RowingControl.instance.playerFlags.beatBossCount < 1)
        {
            return;
        }

        PowerupManager.instance.passedRoadCount++;
        // The counter lives in PowerupManager and is shared by all pieces. Values 3, 6 and 9 pass,
        // so one qualifying piece in three gets a head.
        if (PowerupManager.instance.passedRoadCount % 3 != 0)
        {
            return;
        }

        isAct = true;
        checkItemType();
    }

    void OnDisable()
    {
        isAct = false;
    }

    void checkItemType()
    {
        curItemType = getYuTouType();
        if (curItemType == PowerUpItemType.Dolphin)
        {
            curDraiverItemObj = SpawnManager.instance.GetSpawnObject(SpawnType.HaitunTou);
        }

        if (curItemType == PowerUpItemType.Shark)
        {
            curDraiverItemObj = SpawnManager.instance.GetSpawnObject(SpawnType.ShaYuTou);
        }

        // Parenting at zero local offset and rotation makes the head move with this piece.
        curDraiverItemObj.transform.parent = transform;
        curDraiverItemObj.transform.localPosition = new Vector3(0, 0, 0);
        curDraiverItemObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        curDraiverItemObj.SetActive(true);
    }

    void Update()
    {
    }


    public void DestroyThisItem()
    {
        isAct = false;
        if (curDraiverItemObj)
        {
            SpawnManager.instance.PutbackSpawnObject(curDraiverItemObj);
        }
    }

    private PowerUpItemType getYuTouType()
    {
        if (PowerupManager.instance.powerUpItemNum == 0)
        {
            // Integer Random.Range excludes its max, so this casts 1 or 2 to the item type.
            return (PowerUpItemType)UnityEngine.Random.Range(1, 3);
        }
        //continue the prop
        if (PowerupManager.instance.powerUpItemNum == 1)
        {
            // With exactly one power-up held, the same type is offered again.
            return PowerupManager.instance.curPowerUpType;
        }
        if (PowerupManager.instance.powerUpItemNum == 2)
        {
            return (PowerUpItemType)UnityEngine.Random.Range(1, 3);
        }

        return (PowerUpItemType)UnityEngine.Random.Range(1, 3);
    }
}
