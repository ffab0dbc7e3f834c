/*
 * Start builds every row once, stacking clones of the template downward in file order; after that
 * the panel only answers messages. OnBuy recovers the ID from the clicked button's name and leaves
 * the payment to LTUIInterface. ShowCoinAnim credits the coins at once, then a coroutine flies the
 * coin graphic upward and hides it after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Store panel: one row per entry of data/store.xml, made from the hidden template. A row's buy
// button is named "Buy" + ID: IDs up to StartRideShark are props bought with diamonds, the rest
// are ChargeIDs paid through the billing SDK.
public class StoreUI : MonoBehaviour
{
	public GameObject itemTemplate;
	public float itemSpace = 120;
	public GameObject coinAnim;		// 双倍金币礼包的金币飞入

	void Start()
	{
		List<StoreItemModel> models = new ParserUtil().parserStoreItems();
		for (int i = 0; i < models.Count; i++)
		{
			StoreItemModel model = models[i];
			GameObject item = (GameObject)Instantiate(itemTemplate);
			item.name = "Item" + model.ID;
			item.transform.parent = itemTemplate.transform.parent;
			// Row i sits itemSpace*i below the template; with 120, the third row (i = 2) is 240
			// lower.
			item.transform.localPosition = itemTemplate.transform.localPosition + new Vector3(0, -itemSpace * i, 0);
			// Assigning parent keeps the world scale, so the local scale is set back to one
			// afterwards.
			item.transform.localScale = Vector3.one;
			item.transform.Find("title").GetComponent<UILabel>().text = model.title;
			item.transform.Find("description").GetComponent<UILabel>().text = model.description;
			item.transform.Find("price").GetComponent<UILabel>().text = model.price;
			item.transform.Find("bigIcon").GetComponent<UISprite>().spriteName = model.bigIconName;
			item.transform.Find("smallIcon").GetComponent<UISprite>().spriteName = model.smallIconName;
			Transform button = item.transform.Find("Buy");
			button.GetComponent<UISprite>().spriteName = model.buttonIconName;
			button.name = "Buy" + model.ID;
			item.SetActive(true);
		}
	}

	void OnBuy(GameObject button)
	{
		// Substring(3) drops the "Buy" prefix, so "Buy12" gives 12; int.Parse throws if the rest
		// is not a number.
		int id = int.Parse(button.name.Substring(3));
		if (id <= (int)PropType.StartRideShark)
		{
			LTUIInterface.instance.PayBuyPropInStore((PropType)id);
		}
		else
		{
			LTUIInterface.instance.PayBuyStoreGoods((ChargeID)id);
		}
	}

	public void ShowCoinAnim()
	{
		LTUIInterface.instance.AddPlayerCurrency(CurrencyType.Coin, 50000);
		StartCoroutine("PlayCoinAnim");
	}

	IEnumerator PlayCoinAnim()
	{
		coinAnim.SetActive(true);
		coinAnim.transform.localPosition = Vector3.zero;
		// The graphic rises 300 units over one second, which matches the wait below that hides it.
		TweenPosition.Begin(coinAnim, 1f, new Vector3(0, 300, 0));
		MusicManager.instance.PlayCoin();
		yield return new WaitForSeconds(1f);
		coinAnim.SetActive(false);
	}

	void OnClose()
	{
		LTUIManager.instance.HidePanel("StorePanel");
		// 从选角色界面打开时, 关掉后刷新它的金币和钻石
		if (LTUIManager.instance.GetPanel("RolesPanel") != null)
		{
			LTUIManager.instance.GetPanel("RolesPanel").SendMessage("Flush", SendMessageOptions.DontRequireReceiver);
		}
	}
}
