using UnityEngine;
using System.Collections;

// 启动: brings up the kept managers of the boot scene, loads the menu scene, shows the main panel
// and, while today's login reward is unclaimed, the seven-day reward.
public class BootCtrl : MonoBehaviour
{
	IEnumerator Start()
	{
		// 等一帧: 所有管理器的Start已执行(MusicManager取LTUIManager的audio，SDKManager建sdkInstance)
		yield return null;
		AldeniaManager.instance.InitAldeniaManager();
		MusicManager.instance.Initialize();
		if (LTUIInterface.instance.IsMute && MusicManager.instance.IsMusicOn)
		{
			MusicManager.instance.Toogle();
		}
		yield return Application.LoadLevelAsync(1);
		LTUIManager.instance.ShowPanel("MainPanel");
		MusicManager.instance.PlayMenuBGM();
		// 保存形式同SevenDayRewardUI: "日_登录天数_是否已领"
		string[] login = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0"))).Split('_');
		if (int.Parse(login[0]) != System.DateTime.Now.Day || login[2] == "0")
		{
			LTUIManager.instance.ShowPanel("SevenDayReward");
		}
	}
}
