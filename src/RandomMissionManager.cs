/*
 * Persistent singleton that tracks one distance mission at a time: the Xiaobai mission until that
 * pet is owned, then random types. Initialize or GetRandomMission sets a type and targetDistance.
 * UpdateDistance compares the run distance with that target. CompleteMission shows the award on
 * the run panel and resets the type to None.
 */
using UnityEngine;

public class RandomMissionManager : MonoBehaviour {
    public RandomMissionType curMissionType;

    public static RandomMissionManager instance;
    public int targetDistance;

    public int xiaobaiDistance = 3000;

	void Awake () 
    {
        // The last Awake takes the static instance, and DontDestroyOnLoad keeps the object across
        // scene loads.
        instance = this;
        DontDestroyOnLoad(gameObject);
	}

    public void UpdateDistance(float distance)
    {
        if (curMissionType == RandomMissionType.Xiaobai)
        {
            if (distance >= targetDistance)
            {                
                // Reaching the target adds one Xiaobai pet item, adds the pet to the boat and
                // shows an alert tip before completing.
                ItemManager.instance.AddItem(ItemID.PetXiaobai, 1);
                RowingControl.instance.rowingBoatControl.shipControl.AddPet();
                LTUIManager.instance.showAlertTip("获得小白");

                CompleteMission();
            }
        }
        else if(curMissionType!=RandomMissionType.None)
        {
            if (distance >= targetDistance)
            {
                CompleteMission();
            }       
        }
    }

    public void Initialize()
    {
        if (!IsCompletedXiaobai())
        {
            curMissionType = RandomMissionType.Xiaobai;
            // The target is relative here: a run distance of 1200 plus 3000 gives 4200.
            targetDistance = (int)RowingControl.instance.playerFlags.runDistance + xiaobaiDistance;
        }
        else
        {
            curMissionType = RandomMissionType.None;
        }
    }

    public void GetRandomMission()
    {
        // Only a finished (None) or PlayerRank mission is replaced; any other mission is kept.
        if (curMissionType == RandomMissionType.None || curMissionType == RandomMissionType.PlayerRank)
        {
            if (!IsCompletedXiaobai())
            {
                curMissionType = RandomMissionType.Xiaobai;
                targetDistance = xiaobaiDistance;
            }
            else
            {
                // Range(2,6) picks enum values 2 to 5, and the target adds 200 to 499 to the
                // current distance.
                curMissionType = (RandomMissionType)Random.Range(2, 6);
                targetDistance = (int)RowingControl.instance.playerFlags.runDistance + Random.Range(200, 500);
            }
        }
    }

    public void CompleteMission()
    {
        GameObject gameRunPanelObj = LTUIManager.instance.GetPanel("GameRunPanel");
        if(gameRunPanelObj!=null)
        {
            gameRunPanelObj.GetComponent<GameRunUI>().ShowRandomMissionAward(curMissionType);
        }

        curMissionType = RandomMissionType.None;        
    }

    public bool IsCompletedXiaobai()
    {
        // The mission counts as completed once at least one Xiaobai item is owned.
        return ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0;
    }
}
