using UnityEngine;

// One entry of data/items.xml; quantity is what the player holds (ItemManager keeps it saved).
public class Item
{
	public string itemId;
	public string itemName;
	public int price;
	public CurrencyType currencyType;
	public string description;
	public string iconName;
	public int quantity;

	public Item(string id)
	{
		itemId = id;
	}

	public void Show()
	{
		Debug.Log("Item " + itemId + ": " + itemName + " " + price + " " + currencyType);
	}
}
