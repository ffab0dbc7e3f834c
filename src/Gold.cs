using UnityEngine;

/// <summary>
/// A coin: the boat's touch adds it to the run and sends it back to the coin pool; while the
/// magnet is on, coins near the boat fly to it.
/// </summary>
public class Gold : MonoBehaviour {

	public float magnetRange = 15f;
	public float flySpeed = 50f;
	bool flying;

	public void Init()
	{
		flying = false;
		enabled = true;
	}

	void Update()
	{
		if (Master.gameState != GameState.Running || !flying && PowerupManager.instance.MagnetDurationPercent() <= 0)
		{
			return;
		}
		Vector3 boat = RowingControl.instance.rowingBoatControl.Child.position;
		float dis = Vector3.Distance(transform.position, boat);
		if (!flying && dis > magnetRange)
		{
			return;
		}
		flying = true;
		transform.position = Vector3.MoveTowards(transform.position, boat, flySpeed * Time.deltaTime);
		if (dis < 1f)
		{
			OnTriggerEnter(null);
		}
	}

	void OnTriggerEnter(Collider player)
	{
		LTUIInterface.instance.AddPlayerSingleRoundCurrency(CurrencyType.Coin, 1);
		if (MusicManager.instance != null)
		{
			MusicManager.instance.PlayCoin();
		}
		// GoldSpawn 摆的金币回金币池; 其余的 (Boss 撒的, 生成器摆的) 只收起来, 由各自的主人回收
		if (transform.parent != null && transform.parent.GetComponent<GoldSpawn>() != null)
		{
			AssetManager.instance.PutbackCoin(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
