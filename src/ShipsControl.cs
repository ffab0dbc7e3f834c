/*
 * Loads character data and saved progress, then builds the boat with the main character and up to
 * two extra characters seated on it. Init reads every PlayerDates prefab under Resources/Dates,
 * the saved points, gold, chosen role and levels, picks the prefabs, and calls CreateBoatAndRole.
 * CreateBoatAndRole clears any earlier objects, picks the boat by role level, instantiates
 * everything, seats each character, and passes the results to Healthy. AddPet adds Player2
 * mid-game.
 */
using UnityEngine;


public class ShipsControl : MonoBehaviour {
	
	public PlayerDate[] AllPlayerDates;
	public GameObject[] Asset_playerDates;
	public PlayerGameDates PlayerGameDate;
	public int PlayerID;
	public GameObject Player;
    public GameObject Player2;//  Healthy II
    public GameObject Player3;//  Healthy III
    public BoatPoses PlayersTemp;


    public int RoleLevel;

	public GameObject Boat;
	public GameObject BoatTemp;
	public BoatPoses PlayersPos;	//站的位置
	public int HealthyValue=1;//	哈皮 || 小白
	public Healthy healthy;
	
	public GameObject BoatPrefab;
	public GameObject PlayerPrefab;
    public GameObject Player2Prefab;// Healthy II
    public GameObject Player3Prefab;// Healthy III
    bool showXiaobai;
    // Use this for initialization
    public void Init () {

		// Index i in Asset_playerDates and AllPlayerDates refers to the same loaded prefab.
		// PlayerID indexes AllPlayerDates, so it must be below the number of loaded prefabs.
		Object[] DateAssets = Resources.LoadAll("Dates",typeof(GameObject));
		int DateLen = DateAssets.Length;
		Asset_playerDates = new GameObject[DateLen];
		AllPlayerDates = new PlayerDate[DateLen];
		
		if(DateAssets.Length>0)
			for(int i=0;i<DateLen;i++)
		{
			Asset_playerDates[i] = DateAssets[i] as GameObject;
			PlayerDates playerDates = Asset_playerDates[i].GetComponent<PlayerDates>();
			AllPlayerDates[i] = playerDates.playerDate;
		}

        //加载游戏基本数据
		PlayerGameDate.Integration= PlayerPrefs.GetInt("Integration");
		PlayerGameDate.Glod = PlayerPrefs.GetInt("Glod");

        // The role chosen in the UI takes precedence; without the UI interface, the saved PlayerID
        // is used.
        if (LTUIInterface.instance != null)
        {
            PlayerGameDate.PlayerID = LTUIInterface.instance.GetSelectedRoleId();            
        }
        else
        {
            PlayerGameDate.PlayerID = PlayerPrefs.GetInt("PlayerID");
        }

        PlayerID = PlayerGameDate.PlayerID;
        PlayerGameDate.Levels = new int[DateLen];
		// There is one level per loaded prefab, read from the keys Level_0, Level_1 and so on. A
		// missing key gives 0.
		for(int i=0;i<DateLen;i++)
		{
			PlayerGameDate.Levels[i]  = 0;
			PlayerGameDate.Levels[i] =  PlayerPrefs.GetInt("Level_"+i.ToString());
		}		
		PlayerPrefab = AllPlayerDates[PlayerID].PlayerMod;



        //加入玩伴
        if (ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0)
        {
            Object[] Healthy_II = Resources.LoadAll("Healthy_II", typeof(GameObject));
            Player2Prefab = Healthy_II[0] as GameObject;
        }

		// Without the item, Player2's prefab still loads when showXiaobai is on and HealthyValue
		// is at least 2. Player3's prefab also needs showMonkey and a HealthyValue of exactly 3.
		if(Master.showXiaobai && HealthyValue > 1)
		{			
			Object[] Healthy_II = Resources.LoadAll("Healthy_II",typeof(GameObject));
			Player2Prefab = Healthy_II[0] as GameObject;

			if(Master.showMonkey && HealthyValue ==3)
			{
				Object[] Healthy_I = Resources.LoadAll("Healthy_I",typeof(GameObject));
				Player3Prefab = Healthy_I[0] as GameObject;
			}
		}
		
		CreateBoatAndRole(false);
	}
	
	public void CreateBoatAndRole(bool isIngame = false)
	{
		// Clearing earlier instances first lets this method be called again without leaving
		// duplicates.
		Destroy(Boat);Destroy(Player);Destroy(Player2);Destroy(Player3);

        if (LTUIInterface.instance != null)
        {
            RoleLevel = LTUIInterface.instance.GetRoleLevel(PlayerID);
        }
        else
        {
            // Without the UI interface, the role is treated as level 5.
            RoleLevel = 5;
        }


		if(RoleLevel ==1) BoatPrefab = AllPlayerDates[PlayerID].Level_1.BoatMod;
		if(RoleLevel ==2) BoatPrefab = AllPlayerDates[PlayerID].Level_2.BoatMod;
		if(RoleLevel ==3) BoatPrefab = AllPlayerDates[PlayerID].Level_3.BoatMod;
        if (RoleLevel == 4) BoatPrefab = AllPlayerDates[PlayerID].Level_4.BoatMod;
        if (RoleLevel == 5) BoatPrefab = AllPlayerDates[PlayerID].Level_5.BoatMod;
				
		Player = (GameObject)Instantiate(PlayerPrefab,Vector3.zero,Quaternion.identity);
        // Player2 comes either from owning PetXiaobai or, with showXiaobai on, from a RoleLevel
        // above 1 without the item. The quantity checks stop both branches from creating it.
        if (ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0 && Player2Prefab)
        {
            Player2 = (GameObject)Instantiate(Player2Prefab, Vector3.zero, Quaternion.identity);
        }

        if (Master.showXiaobai)
        {
            if (Player2Prefab && RoleLevel > 1 && ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity == 0)
            {
                Player2 = (GameObject)Instantiate(Player2Prefab, Vector3.zero, Quaternion.identity);
            }
            if (Master.showMonkey && Player3Prefab && RoleLevel > 3)
            {
                Player3 = (GameObject)Instantiate(Player3Prefab, Vector3.zero, Quaternion.identity);
            }
        }
		
		
		Boat = (GameObject)Instantiate(BoatPrefab,Vector3.zero,Quaternion.identity);	
		BoatDates mBoatDate = Boat.GetComponent<BoatDates>();
		PlayersPos = mBoatDate.boatPoses;
		
		
		
		// Each character goes under its PlayersTemp holder, and that holder is then re-parented to
		// the matching seat point on the new boat.
		Player.transform.parent = PlayersTemp.Pos_Player_I.transform;
		PlayersTemp.Pos_Player_I.transform.parent = 	PlayersPos.Pos_Player_I.transform ;
        Player.transform.localPosition = Vector3.zero;
        if (ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0 && Player2)
        {
            Player2.transform.parent = PlayersTemp.Pos_Player_II.transform;
            PlayersTemp.Pos_Player_II.transform.parent = PlayersPos.Pos_Player_II.transform;
            Player2.transform.localPosition = Vector3.zero;
        }

        if (Master.showXiaobai)
        {
            if (Player2 && RoleLevel >1)
            {
                Player2.transform.parent = PlayersTemp.Pos_Player_II.transform;
                PlayersTemp.Pos_Player_II.transform.parent = PlayersPos.Pos_Player_II.transform;
                Player2.transform.localPosition = Vector3.zero;
            }

			if(Master.showMonkey && Player3 && RoleLevel >3)
			{
				Player3.transform.parent = PlayersTemp.Pos_Player_III.transform;
				PlayersTemp.Pos_Player_III.transform.parent = 	PlayersPos.Pos_Player_III.transform;		
				Player3.transform.localPosition = Vector3.zero;	
			}
        }
		
        // The holders are zeroed after parenting, so each one lands exactly on its seat point.
        PlayersTemp.Pos_Player_I.transform.localPosition = Vector3.zero;
        PlayersTemp.Pos_Player_II.transform.localPosition = Vector3.zero;
        PlayersTemp.Pos_Player_III.transform.localPosition = Vector3.zero;

		Boat.transform.parent = BoatTemp.transform;

		Boat.transform.localPosition = Vector3.zero;	
		Boat.transform.localRotation = Quaternion.identity;
        Debug.Log("加载完毕");
		// The boat's MeshRenderer is looked for on the root first, then on its children.
		// Characters that were not created leave Healthy's earlier references as they were.
		if(healthy)
		{
			healthy.renders = Boat.GetComponent<MeshRenderer>();
			if(healthy.renders ==null)
			{
				healthy.renders = Boat.GetComponentInChildren<MeshRenderer>();
			}
			healthy.materals = healthy.renders!=null?healthy.renders.material:null;
			
			if(Player) healthy.Player_01 = Player;
			if(Player2) healthy.Player_02 = Player2;
			if(Player3) healthy.Player_03 = Player3;		
			healthy.Init();
		}

        // When isIngame is true, every created character's state is set to Game. Init passes
        // false.
        if (isIngame)
        {
            if (Player) Player.GetComponent<HumansAnims>().HumansState = humansState.Game;
            if (Player2) Player2.GetComponent<HumansAnims>().HumansState = humansState.Game;
            if (Player3) Player3.GetComponent<HumansAnims>().HumansState = humansState.Game;
        }
		
	}

    public void CheckPlayerState()
    {
        if(Player2)
        {
            Player2.GetComponent<HumansAnims>().CheckState();
        }
        if (Player3)
        {
            Player3.GetComponent<HumansAnims>().CheckState();
        }
    }
    public void AddPet()
    {
        Debug.Log("AddPet");

        // Loads the Healthy_II prefab if Init did not, then seats Player2 as CreateBoatAndRole
        // does, but also resets rotations. Player2 and its HumansAnims are then registered with
        // Healthy.
        if (ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0)
        {
            Debug.Log("AddPet2");
            if (Player2Prefab == null)
            {
                Object[] Healthy_II = Resources.LoadAll("Healthy_II", typeof(GameObject));
                Player2Prefab = Healthy_II[0] as GameObject;
            }
            Player2 = (GameObject)Instantiate(Player2Prefab, Vector3.zero, Quaternion.identity);
            Player2.GetComponent<HumansAnims>().HumansState = humansState.Game;

            Player2.transform.parent = PlayersTemp.Pos_Player_II.transform;
            PlayersTemp.Pos_Player_II.transform.parent = PlayersPos.Pos_Player_II.transform;

            PlayersTemp.Pos_Player_II.transform.localPosition = Vector3.zero;
            PlayersTemp.Pos_Player_II.transform.localRotation = Quaternion.identity;

            Player2.transform.localPosition = Vector3.zero;
            Player2.transform.localRotation = Quaternion.identity;

            healthy.Player_02 = Player2;
            healthy.Anim_02 = Player2.GetComponent<HumansAnims>();
        }
    }
}
