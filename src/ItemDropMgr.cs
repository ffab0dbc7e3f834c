/*
 * Tracks the chests picked up in the current run and turns them into rewards when they are opened.
 * Rates, award rows and card ids are static defaults until InitDropListTable replaces them with
 * server data. OpenTresureBox asks the SDK first; ServerCallback then draws the items, clears the
 * chest count and hands the items to the waiting UI.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 宝箱掉落: 本局宝箱计数(静态)，按服务器下发的掉落表开宝箱。
/// 掉落表: boxRate 每段路掉宝箱的百分比; awards [道具id, 数量, 权重]; cardRate 卡片位得到玩具卡片的百分比; cards 玩具卡片id。
/// </summary>
public class ItemDropMgr : MonoBehaviour {

	public static ItemDropMgr instance;

	//服务器没有返回时的默认掉落表
	static int boxRate = 25;
	static int cardRate = 30;
	static int[][] awards = {
		new int[] {20, 200, 40}, new int[] {21, 5, 10}, new int[] {1, 1, 10}, new int[] {2, 1, 10}, new int[] {3, 1, 10},
		new int[] {51, 1, 5}, new int[] {52, 1, 5}, new int[] {53, 1, 5}, new int[] {54, 2, 3}, new int[] {55, 2, 2}
	};
	static int[] cards = {201, 202, 203, 204};
	static int boxCount;

	public int randomCardNum = 3;
	public int cardMinDis = 200;
	public int cardMaxDis = 800;
	private IOpenTresureBox openBoxUI;

	void Awake() {
		instance = this;
		// The static table and box count outlive scene loads, as does this instance.
		DontDestroyOnLoad(gameObject);
	}

	#region 本局宝箱
	public static bool IsDropBox() {
		// With boxRate 25, the 25 values 0..24 out of 0..99 drop a chest.
		return Random.Range(0, 100) < boxRate;
	}

	public static void AddBox() {
		boxCount++;
	}

	public static int GetBoxCount() {
		return boxCount;
	}

	public static void LevelInit() {
		boxCount = 0;
	}
	#endregion

	public void InitDropListTable(JsonData data) {
		boxRate = (int)data["boxRate"];
		cardRate = (int)data["cardRate"];
		JsonData list = data["awards"];
		awards = new int[list.Count][];
		for (int i = 0; i < list.Count; i++) {
			awards[i] = new int[] {(int)list[i][0], (int)list[i][1], (int)list[i][2]};
		}
		list = data["cards"];
		cards = new int[list.Count];
		for (int i = 0; i < list.Count; i++) {
			cards[i] = (int)list[i];
		}
	}

	public int GetNextCardDistance() {
		return Random.Range(cardMinDis, cardMaxDis + 1);
	}

	//先问服务器能否掉卡片，结果在ServerCallback里
	public void OpenTresureBox(IOpenTresureBox ui) {
		openBoxUI = ui;
		AldeniaManager.instance.aldeniaSDK.getPuzzlePieceData();
	}

	/// <summary>
	/// 两个奖励位轮流开本局的宝箱(第0位开第1、3、5…个，第1位开第2、4…个)，每位抽一次奖励，数量乘以所开宝箱数;
	/// 卡片位(最后一位)有宝箱且服务器允许时按cardRate得一张玩具卡片。开过的宝箱清零。
	/// </summary>
	public void ServerCallback(bool canGetCard) {
		// A callback with no pending request, or a second callback for the same request, is
		// ignored.
		if (openBoxUI == null) {
			return;
		}
		Item[] items = new Item[3];
		for (int i = 0; i < 2; i++) {
			// For example, with 5 chests slot 0 gets (5+1)/2 = 3 and slot 1 gets 5/2 = 2. With 1
			// chest, slot 1 gets 0 and stays null.
			int opened = (boxCount - i + 1) / 2;
			if (opened > 0) {
				int[] award = DrawAward();
				items[i] = NewItem(award[0], award[1] * opened);
			}
		}
		if (boxCount > 0 && canGetCard && Random.Range(0, 100) < cardRate) {
			items[2] = DrawToyCard();
			openBoxUI.SendCardToServer();
		}
		boxCount = 0;	//开过的宝箱不再开(从结算复活后再死只开新宝箱)
		IOpenTresureBox ui = openBoxUI;
		// The UI is cleared before GetItems, so a new request made inside GetItems is not lost.
		openBoxUI = null;
		ui.GetItems(items);
	}

	public Item DrawToyCard() {
		return NewItem(cards[Random.Range(0, cards.Length)], 1);
	}

	static int[] DrawAward() {
		int total = 0;
		foreach (int[] award in awards) {
			total += award[2];
		}
		// Walks the weights in order. For example, with weights 40 then 10, r = 45 leaves 5 after
		// the first row and -5 after the second, so the second row is chosen.
		int r = Random.Range(0, total);
		foreach (int[] award in awards) {
			r -= award[2];
			if (r < 0) {
				return award;
			}
		}
		return awards[0];
	}

	static Item NewItem(int id, int quantity) {
		Item item = new Item(id.ToString());
		// The id must exist in ItemManager, because its name is copied from there.
		item.itemName = ItemManager.instance.GetItemById(id).itemName;
		item.quantity = quantity;
		return item;
	}
}
