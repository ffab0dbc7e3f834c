/*
 * Entering sets isInRainbow, switches GroundManager to the rainbow ground type and plays the entry
 * sound. Exiting clears the flag and switches back to normal ground without a sound.
 */
using UnityEngine;

/// <summary>
/// 彩虹路: 吃到彩虹后铺彩虹路(期间不掉宝箱和食物)，到彩虹路尽头回到普通路。
/// </summary>
public class RainbowManger : MonoBehaviour {

	public static RainbowManger instance;
	public bool isInRainbow;

	void Awake() {
		instance = this;
	}

	public void EnterRainbowRoad(int rainbowID) {
		isInRainbow = true;
		GroundManager.instance.groundType = GroundType.Rainbow;
		MusicManager.instance.PlayEnterRainbow();
	}

	public void ExitRainbowRoad() {
		isInRainbow = false;
		GroundManager.instance.groundType = GroundType.Normal;
	}
}
