/*
 * Checks UpgradePanel: the cost of each level step, what the panel shows after an upgrade, and the
 * prompts and payment requests when currency runs short. It also checks the top-level state and
 * the one-key upgrade to level 5. Upgrade sets a role's saved level, unlocks the role, clicks
 * NextBtn once per role index and opens the panel.
 */
using UnityEngine;
using Xunit;

// Upgrading a role level by level and to the top at once.
public class UpgradeTests
{
	static Host Upgrade(int role, int level, params int[] itemsAndCounts)
	{
		Host host = Menu.Roles(itemsAndCounts);
		PlayerPrefs.SetInt("RoleLevel" + role, level);
		// RoleLevel is written to PlayerPrefs before the panel opens, so the panel reads that
		// level.
		if (!LTUIInterface.instance.IsRoleUnlock(role)) LTUIInterface.instance.UnlockRole(role);
		for (int i = 0; i < role; i++) host.Do("click RolesPanel NextBtn");
		host.Do("click RolesPanel UpgradeBtn");
		Assert.True(TestGame.Shown("UpgradePanel"));
		return host;
	}

	[Fact]
	public void FirstUpgradeOfRole0IsFreeThenRole1CostsCoins()
	{
		Host host = Upgrade(0, 1, 20, 1000);
		// Role 0's first step costs 0 and leaves Menu.Coins at 1000. Role 1's first step shows
		// 1000 and spends all of it.
		Assert.Contains("Currency/Label: \"0\"", host.Do("show UpgradePanel"));
		host.Do("click UpgradePanel UpgradeBtn");
		string screen = host.Do("show UpgradePanel");
		Assert.Contains("CurAttriTr/CurLevel: \"LV.2\"", screen);
		Assert.Contains("CurAttriTr/Hearts/heart2: [xr_manxin]", screen);
		Assert.Contains("CurAttriTr/Hearts/heart3: [xr_kongxin]", screen);
		Assert.Contains("NextAttriTr/NextLevel: \"LV.3\"", screen);
		Assert.Equal(1000, Menu.Coins);
		host.Do("click UpgradePanel CloseBtn");

		LTUIInterface.instance.UnlockRole(1);
		host.Do("click RolesPanel NextBtn");
		host.Do("click RolesPanel UpgradeBtn");
		Assert.Contains("Currency/Label: \"1000\"", host.Do("show UpgradePanel"));
		host.Do("click UpgradePanel UpgradeBtn");
		Assert.Equal(2, LTUIInterface.instance.GetRoleLevel(1));
		Assert.Equal(0, Menu.Coins);
		Assert.Contains("CurAttriTr/CurLevel: \"LV.2\"", host.Do("show UpgradePanel"));
		host.Do("click UpgradePanel CloseBtn");
		Assert.Contains("Coin/num: \"0\"", host.Do("show RolesPanel"));	// the totals below are fresh
	}

	[Fact]
	public void ShortOfCurrencyPromptsOrPaysAndStays()
	{
		Host host = Upgrade(1, 1, 20, 999);
		host.Do("click UpgradePanel UpgradeBtn");
		// Holding 999, one short of role 1's price of 1000, brings up BuyCoinAlertView as the top
		// panel and leaves the level at 1.
		Assert.Contains("金币不够啦！是否花0元购买10000金币大礼包？", host.Do("show BuyCoinAlertView"));
		Assert.Same(LTUIManager.instance.GetPanel("BuyCoinAlertView"), LTUIManager.instance.GetTopPanel());
		Assert.Equal(1, LTUIInterface.instance.GetRoleLevel(1));
		host.Do("click BuyCoinAlertView CloseBtn");

		PlayerPrefs.SetInt("RoleLevel1", 2);
		host.Do("click UpgradePanel CloseBtn");
		host.Do("click RolesPanel UpgradeBtn");
		string screen = host.Do("show UpgradePanel");
		// The step from 2 to 3 has a money price with no currency icon. Its UpgradeRole2_3 charge,
		// answered unpaid, leaves the level at 2.
		Assert.True(screen.Contains("Currency/Label: \"3元\"") && !screen.Contains("Currency/icon"));
		host.Do("click UpgradePanel UpgradeBtn");
		Assert.Equal((int)ChargeID.UpgradeRole2_3, Menu.LastPayment);
		host.Wait(0.5f);
		Assert.Equal(2, LTUIInterface.instance.GetRoleLevel(1));

		PlayerPrefs.SetInt("RoleLevel1", 3);
		// From level 3 with 179 added, Menu.Diamonds falls to 119, so the step from 3 to 4 costs
		// 60. The step from 4 to 5 needs 120, one more than held, so it prompts until one is added
		// and then empties the balance.
		ItemManager.instance.AddItem(21, 179);
		host.Do("click UpgradePanel UpgradeBtn");
		Assert.Equal(4, LTUIInterface.instance.GetRoleLevel(1));
		Assert.Equal(119, Menu.Diamonds);
		host.Do("click UpgradePanel UpgradeBtn");
		Assert.Contains("钻石不够啦！是否花12元购买180钻石？", host.Do("show BuyDiamondAlertView"));
		Assert.Equal(4, LTUIInterface.instance.GetRoleLevel(1));
		host.Do("click BuyDiamondAlertView CloseBtn");
		ItemManager.instance.AddItem(21, 1);
		host.Do("click UpgradePanel UpgradeBtn");
		Assert.Equal(5, LTUIInterface.instance.GetRoleLevel(1));
		Assert.Equal(0, Menu.Diamonds);
	}

	[Fact]
	public void AtTheTopLevelTheNextColumnHidesAndTheStampShows()
	{
		Host host = Upgrade(2, 5);
		string screen = host.Do("show UpgradePanel");
		Assert.Contains("CurAttriTr/CurLevel: \"LV.5\"", screen);
		Assert.Contains("Stamp: [sj_manji]", screen);
		// At level 5 the next column and both upgrade buttons are gone, so the UpgradeBtn click
		// reaches no script and the level stays 5.
		Assert.DoesNotContain("NextAttriTr", screen);
		Assert.DoesNotContain("UpgradeBtn", screen);
		Assert.DoesNotContain("UpgradeMaxBtn", screen);
		host.Do("click UpgradePanel UpgradeBtn");
		Assert.Equal(5, LTUIInterface.instance.GetRoleLevel(2));
	}

	[Fact]
	public void PaidAnswersUpgradeTwoToThreeAndToTheTop()
	{
		Host host = Upgrade(1, 2);
		Menu.Paid(() =>
		{
			host.Do("click UpgradePanel UpgradeBtn");
			host.Wait(0.5f);
			Assert.Equal(3, LTUIInterface.instance.GetRoleLevel(1));
			Assert.Contains("CurAttriTr/CurLevel: \"LV.3\"", host.Do("show UpgradePanel"));

			// MaxInfoBtn opens the one-key offer from the current level to 5. Its paid answer
			// raises the level to 5, closes the offer panel and shows the top-level stamp.
			host.Do("click UpgradePanel MaxInfoBtn");
			Assert.Contains("LV.3 → LV.5", host.Do("show OneKeyFullLevelPanel"));
			host.Do("click OneKeyFullLevelPanel BuyBtn");
			host.Wait(0.5f);
		});
		Assert.Equal(5, LTUIInterface.instance.GetRoleLevel(1));
		Assert.False(TestGame.Shown("OneKeyFullLevelPanel"));
		Assert.Contains("Stamp: [sj_manji]", host.Do("show UpgradePanel"));
	}
}
