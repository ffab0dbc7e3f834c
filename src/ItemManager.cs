/*
 * Loads the item definitions once and fills each quantity from PlayerPrefs. Missing keys count as
 * 0. AddItem changes a quantity and saves it straight away in the same encoded form. The int and
 * ItemID overloads all turn the id into the string key of ItemDic.
 */
using UnityEngine;
using System.Collections.Generic;

// All items of data/items.xml with the quantities the player holds, saved in PlayerPrefs as
// MD5Code text under "item" + id.
public class ItemManager : MonoBehaviour
{
	public static ItemManager instance;
	public Dictionary<string, Item> ItemDic;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		ItemDic = new ParserUtil().parserItems("data/items");
		foreach (Item item in ItemDic.Values)
		{
			item.quantity = int.Parse(MD5Code.Decode(PlayerPrefs.GetString("item" + item.itemId, MD5Code.Encode("0"))));
		}
	}

	public Item GetItemById(ItemID id)
	{
		return GetItemById(((int)id).ToString());
	}

	public Item GetItemById(int id)
	{
		return GetItemById(id.ToString());
	}

	public Item GetItemById(string id)
	{
		Item item;
		// Unknown ids return null.
		ItemDic.TryGetValue(id, out item);
		return item;
	}

	public void AddItem(ItemID id, int num)
	{
		AddItem(((int)id).ToString(), num);
	}

	public void AddItem(int id, int num)
	{
		AddItem(id.ToString(), num);
	}

	public void AddItem(string id, int num)
	{
		Item item = GetItemById(id);
		// The id must be a known item, because a null lookup is used directly here.
		item.quantity += num;
		PlayerPrefs.SetString("item" + id, MD5Code.Encode(item.quantity.ToString()));
		PlayerPrefs.Save();
	}

	// 玩具卡片总数
	public int GetCardTotalNum()
	{
		int total = 0;
		// Relies on the ToyCard1..ToyCard4 enum values being consecutive.
		for (ItemID id = ItemID.ToyCard1; id <= ItemID.ToyCard4; id++)
		{
			total += GetItemById(id).quantity;
		}
		return total;
	}
}
