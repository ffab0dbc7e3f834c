/*
 * Holds the boat's remaining lives and reacts to obstacle hits, one life per hit. The riders get
 * hit, death or revive animations through their Animations components. A lethal hit also switches
 * the game state to Die and flags RowingControl.
 */
using UnityEngine;

/// <summary>
/// 小船的生命: 角色等级即生命数。被障碍物、水雷、气球炸弹撞到减一(护盾或骑乘时不减),
/// 生命为零时角色死亡，由RowingControl处理复活或结束。
/// </summary>
public class Healthy : MonoBehaviour {

	public static Healthy instance;
	public MeshRenderer renders;		//船的渲染器
	public Material materals;			//船的材质
	public GameObject Player_01, Player_02, Player_03;
	public HumansAnims Anim_01, Anim_02, Anim_03;
	public int HealthyValue;			//剩余生命

	void Awake() {
		instance = this;
	}

	//船和角色创建后调用
	public void Init() {
		if (Player_01) Anim_01 = Player_01.GetComponent<HumansAnims>();
		if (Player_02) Anim_02 = Player_02.GetComponent<HumansAnims>();
		if (Player_03) Anim_03 = Player_03.GetComponent<HumansAnims>();
		// Must run after the riders are assigned, since Anim_01..03 are read from them here.
		HealthyValue = LTUIInterface.instance.GetPlayerHealth();
	}

	//复活: 生命回满，界面上的心也回满
	public void Resurrection() {
		HealthyValue = LTUIInterface.instance.GetPlayerHealth();
		// Tells the run panel the refilled life count, so its hearts match HealthyValue.
		LTUIManager.instance.CallPanelFunction("GameRunPanel", "OnPlayerHurt", HealthyValue);
		RidersMessage("Resurrection_Anim");
	}

	//被撞: 角色播 Beaten (Animations.PlayAnimID 21; HasHit_Anim 要两个参数, 消息调不到)
	void RidersBeaten() {
		foreach (GameObject player in new GameObject[] { Player_01, Player_02, Player_03 }) {
			Animations anim = player ? player.GetComponent<Animations>() : null;
			if (anim) anim.PlayAnimID = 21;
		}
	}

	//死亡、复活: 交给角色的 Animations (Die_Anim, Resurrection_Anim)
	void RidersMessage(string message) {
		foreach (GameObject player in new GameObject[] { Player_01, Player_02, Player_03 }) {
			if (player) player.SendMessage(message, message, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerEnter(Collider other) {
		// A hit is ignored once lives reach zero or the state leaves Running, so one death cannot
		// be counted twice.
		if (HealthyValue <= 0 || Master.gameState != GameState.Running || other.gameObject.tag != "Obstacle") {
			return;
		}
		//护盾或骑乘中不受伤
		if (PowerupManager.instance.ShieldDurationPercent() > 0 || PowerupManager.instance.RideSharkDurationPercent() > 0) {
			return;
		}
		// For example, with 3 lives, the third hit leaves 0, which takes the death branch below
		// instead of the beaten animation.
		HealthyValue--;
		LTUIInterface.instance.OnPlayerHurt(HealthyValue);
		if (HealthyValue > 0) {
			RidersBeaten();
		} else {
			RidersMessage("Die_Anim");
			Master.gameState = GameState.Die;
			RowingControl.instance.IfDie = true;
			MusicManager.instance.PlayDie();
		}
	}
}
