/*
 * Exercises StorePanel and the gift panel: buying with diamonds, the prompts shown when short, and
 * the payment requests sent to PaymentSdk. It also checks what a paid answer credits, including
 * PaymentManager's day and total charge. Store boots a fresh game, adds item/count pairs and opens
 * the store. Restart leaves PaymentSdk.answerPaid false, so requests made outside Menu.Paid credit
 * nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The store, the buy prompts, payments and the charge totals.
public class StoreTests
{
	static Host Store(params int[] itemsAndCounts)
	{
		Host host = TestGame.Boot();
		// Takes (item, count) pairs, so it needs an even number of arguments.
		for (int i = 0; i < itemsAndCounts.Length; i += 2) ItemManager.instance.AddItem(itemsAndCounts[i], itemsAndCounts[i + 1]);
		host.Do("click MainPanel StoreBtn");
		return host;
	}

	static int Count(PropType prop) { return LTUIInterface.instance.GetPropNum(prop); }

	[Fact]
	public void TwentyDiamondsBuyFourMagnets()
	{
		Host host = Menu.Roles(21, 20);
		host.Do("click RolesPanel StoreBtn");
		string screen = host.Do("show StorePanel");
		// Item1 is 吸铁石x4 for 20, so the 20 held buy four magnets and leave Menu.Diamonds at 0.
		// Closing the store refreshes the roles panel's total.
		Assert.Contains("Items/Item1/title: \"吸铁石x4\"", screen);
		Assert.Contains("Items/Item13/title: \"大礼包\"", screen);
		host.Do("click StorePanel Buy1");
		Assert.Equal(4, Count(PropType.Magnet));
		Assert.Equal(0, Menu.Diamonds);
		Assert.Contains("获得4个吸铁石", Menu.Tips());
		host.Do("click StorePanel CloseBtn");
		Assert.Contains("Diamond/num: \"0\"", host.Do("show RolesPanel"));	// the totals below are fresh
	}

	[Fact]
	public void OnlyWiredButtonsReachTheScripts()
	{
		Host host = Store();
		// Clicks reach only wired buttons; any other name returns a message and changes nothing.
		Assert.Contains("ShowCoinAnim is not a button of StorePanel", host.Do("click StorePanel ShowCoinAnim"));
		Assert.Contains("Buy is not a button of StorePanel", host.Do("click StorePanel Buy"));	// the hidden row template
		Assert.Equal(0, Menu.Coins);
	}

	[Fact]
	public void PromptsAndRefusedPaymentsChangeNothing()
	{
		Host host = Store();
		int asked = PaymentSdk.Requests.Count;
		host.Do("click StorePanel Buy1");
		Assert.Contains("钻石不足，20钻石4个吸铁石，是否购买？", host.Do("show BuyDiamondAlertView"));
		host.Do("click BuyDiamondAlertView OkBtn");
		host.Do("click StorePanel Buy13");
		host.Do("click StorePanel Buy5");
		host.Wait(0.5f);
		// Lists the requests sent since the count was taken, in order: Diamond20 from the prompt's
		// OkBtn, then GiftBox and DoubleCoin. All are answered unpaid, so every balance and the
		// total charge stay 0.
		Assert.Equal(new[] { (int)ChargeID.Diamond20, (int)ChargeID.GiftBox, (int)ChargeID.DoubleCoin }, PaymentSdk.Requests.Skip(asked).ToArray());
		Assert.True(TestGame.Shown("BuyDiamondAlertView"));
		host.Do("click BuyDiamondAlertView CloseBtn");
		Assert.Equal(0, Menu.Diamonds + Menu.Coins + Count(PropType.Magnet) + Count(PropType.Shield) + Count(PropType.DoubleCoin));
		Assert.Equal(0, PaymentManager.instance.TotalCharge);

		host.Do("click StorePanel CloseBtn");
		host.Do("click MainPanel GiftBtn");
		host.Do("click GifPanel BuyBtn");
		host.Wait(0.5f);
		Assert.Equal((int)ChargeID.GiftBox, Menu.LastPayment);
		Assert.Equal(0, Count(PropType.Shield));
	}

	[Fact]
	public void PaidAnswersCreditTheGoodsAndTheChargeTotals()
	{
		Host host = Store();
		Menu.Paid(() =>
		{
			host.Do("click StorePanel Buy2");	// no diamonds: the prompt, then 20 diamonds and the shields
			host.Do("click BuyDiamondAlertView OkBtn");
			host.Wait(0.5f);
			Assert.Equal(4, Count(PropType.Shield));
			Assert.Equal(0, Menu.Diamonds);
			Assert.False(TestGame.Shown("BuyDiamondAlertView"));

			host.Do("click StorePanel Buy13");
			host.Wait(0.5f);
			// The gift box adds 5 shields, 5 magnets, 5 StartRideShark and 20 diamonds on top of
			// the 4 shields already bought.
			Assert.Equal(new[] { 9, 5, 5, 20 }, new[] { Count(PropType.Shield), Count(PropType.Magnet), Count(PropType.StartRideShark), Menu.Diamonds });

			host.Do("click StorePanel Buy5");
			host.Wait(0.5f);
			Assert.Equal(50000, Menu.Coins);
			Assert.Equal(1, Count(PropType.DoubleCoin));

			host.Do("click StorePanel CloseBtn");	// the pending unlock of role 1 goes on once 70 diamonds arrive
			host.Do("click MainPanel StartBtn");
			host.Wait(1.5f);
			host.Do("click RolesPanel NextBtn");
			ItemManager.instance.AddItem(21, -20);
			// Role 1's price of 30 against the balance prompts for Diamond70. The 70 bought, less
			// the 30 spent, leaves the 40 asserted below.
			host.Do("click RolesPanel BuyBtn");
			host.Do("click BuyDiamondAlertView OkBtn");
			host.Wait(0.5f);
		});
		Assert.True(LTUIInterface.instance.IsRoleUnlock(1));
		Assert.Equal(40, Menu.Diamonds);
		int paid = 2 + 6 + 12 + 6;	// Diamond20, GiftBox, DoubleCoin, Diamond70
		// DayCharge and TotalCharge both sum the four paid answers, 26.
		Assert.Equal(paid, PaymentManager.instance.DayCharge);
		Assert.Equal(paid, PaymentManager.instance.TotalCharge);

		PlayerPrefs.SetString("DayChargeDate", "20140701");	// a new day starts again from 0
		// After the stored date moves to an earlier day, the next charge restarts DayCharge at 30
		// while TotalCharge carries on to 56.
		PaymentManager.instance.AddNewCharge(30);
		Assert.Equal(30, PaymentManager.instance.DayCharge);
		Assert.Equal(paid + 30, PaymentManager.instance.TotalCharge);
	}
}
