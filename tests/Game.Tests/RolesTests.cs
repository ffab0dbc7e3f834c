/*
 * Checks the role screen against data/roles: the names, skills, levels, hearts and prices of the
 * five roles, and browsing that wraps from the last role to the first. It also checks how each
 * role is unlocked: with 30 diamonds, with fragments, with 50000 of item 20, or through a refused
 * payment. Screens come back as text lines that Label reads, and RoleManager's coin, score and
 * revive bonuses are matched to the skill texts. Saved state survives host.Boot, which the
 * unlock-kept check relies on.
 */
using System.Xml;
using UnityEngine;
using Xunit;

// Browsing the five roles, unlocking them, the role skills.
public class RolesTests
{
	/// <summary>
	/// Returns the value after "name: " on the first matching line, with quotes and brackets
	/// trimmed, or null if no line matches. For example, Level: "LV.1" gives LV.1 and Hearts/1:
	/// [xr_manxin] gives xr_manxin.
	/// </summary>
	static string Label(string screen, string name)
	{
		foreach (string line in screen.Split('\n'))
			if (line.StartsWith(name + ": ")) return line.Substring(name.Length + 2).Trim().Trim('"', '[', ']');
		return null;
	}

	[Fact]
	public void BrowsingShowsEachRoleFromRolesXmlAndWraps()
	{
		Host host = Menu.Roles();
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(((TextAsset)Resources.Load("data/roles")).text);
		XmlNodeList roles = xml.SelectNodes("itemslist/items/item");
		// Role 0 has no price line, so Label returns null for it.
		string[] prices = { null, "30", "60", "50000", "6 元" };
		for (int i = 0; i < 5; i++)
		{
			string screen = host.Do("show RolesPanel");
			Assert.Equal(roles[i].Attributes["name"].Value, Label(screen, "Name"));
			Assert.Equal(roles[i].Attributes["skill"].Value, Label(screen, "Skill"));
			Assert.Equal("LV.1", Label(screen, "Level"));
			Assert.Equal("xr_manxin", Label(screen, "Hearts/1"));
			Assert.Equal("xr_kongxin", Label(screen, "Hearts/2"));
			Assert.Equal(prices[i], Label(screen, "PayInfo/Info1/price"));
			host.Do("click RolesPanel NextBtn");
		}
		Assert.Equal("小新", Label(host.Do("show RolesPanel"), "Name"));	// wrapped from the last to the first
		// Key A steps back from role 0 to role 4, and key D returns to 0. Swipe left then goes
		// forward to role 1 and swipe right goes back to 0.
		host.Do("key A");
		Assert.Equal("动感小新", Label(host.Do("show RolesPanel"), "Name"));
		host.Do("key D");
		host.Do("swipe left");
		Assert.Equal("冲浪小新", Label(host.Do("show RolesPanel"), "Name"));
		host.Do("swipe right");
		Assert.Equal(0, RolesUI.instance.curRoleId);

		// the skill texts at every level are the bonuses RoleManager gives the selected role
		for (int role = 0; role < 5; role++)
		{
			for (int level = 1; level <= 5; level++)
			{
				PlayerPrefs.SetInt("RoleLevel" + role, level);
				LTUIInterface.instance.SelectRole(role);
				// Five clicks on a five-role panel wrap round to the same role, which refreshes
				// the screen after the saved level and the selection change.
				for (int k = 0; k < 5; k++) host.Do("click RolesPanel NextBtn");
				string screen = host.Do("show RolesPanel");
				// Each role's attrN attribute is split on commas. An empty second field marks a
				// level with no coin or score bonus, which shows its Desc instead. Otherwise the
				// bonuses, scaled by 100 and rounded, must match the labels; for example 0.15
				// reads 金币+15%.
				string[] attr = roles[role].Attributes["attr" + level].Value.Split(',');
				int coin = (int)System.Math.Round(RoleManager.instance.PlayerSingleRoundCoinAdd() * 100);
				int score = (int)System.Math.Round(RoleManager.instance.PlayerScoreAdd() * 100);
				if (attr[1].Length == 0) Assert.True(coin == 0 && score == 0 && Label(screen, "Desc") == attr[0]);
				else Assert.Equal(new[] { "金币+" + coin + "%", "得分+" + score + "%" }, new[] { Label(screen, "Jinbi"), Label(screen, "Prop") });
			}
			// One more click after the level loop moves the panel on to the next role.
			host.Do("click RolesPanel NextBtn");
		}
		Assert.True(RoleManager.instance.PlayerResurrectAdd(0));	// role 4, 动感小新: one free revive a run
		// Argument 1 is refused even for role 4, and argument 0 is refused once role 3 is
		// selected.
		Assert.False(RoleManager.instance.PlayerResurrectAdd(1));
		LTUIInterface.instance.SelectRole(3);
		Assert.False(RoleManager.instance.PlayerResurrectAdd(0));
	}

	[Fact]
	public void ThirtyDiamondsUnlockRole1AndItIsKept()
	{
		Host host = Menu.Roles();
		host.Do("click RolesPanel NextBtn");
		host.Do("click RolesPanel BuyBtn");	// no diamonds: the server asks for a confirmation first
		Assert.Contains("钻石不够啦！是否花6元购买70钻石？", host.Do("show BuyDiamondAlertView"));
		host.Do("click BuyDiamondAlertView CloseBtn");
		host.Do("click RolesPanel CloseBtn");	// back to the menu with role 1 chosen, for diamonds from exchange codes
		host.Wait(1.5f);
		host.Do("click MainPanel ActivityBtn");
		// Three exchange codes, CODE0 to CODE2, together bring Menu.Diamonds from 0 to the 30 that
		// role 1 costs.
		for (int i = 0; i < 3; i++)
		{
			host.Do("click ActivityPanel CodeBtn");
			host.Do("type InputCodeView Input CODE" + i);
			host.Do("click InputCodeView SureBtn");
		}
		host.Do("click ActivityPanel CloseBtn");
		Assert.Equal(30, Menu.Diamonds);
		host.Do("click MainPanel StartBtn");
		host.Wait(1.5f);
		Assert.Contains("BuyBtn", host.Do("show RolesPanel"));
		host.Do("click RolesPanel BuyBtn");
		Assert.Equal(0, Menu.Diamonds);
		string screen = host.Do("show RolesPanel");
		Assert.True(screen.Contains("UpgradeBtn") && !screen.Contains("BuyBtn") && !screen.Contains("PayInfo"));

		// Boot reloads the game on the same saved data, so the unlock and the spent diamonds must
		// survive it.
		host.Boot();
		Assert.True(LTUIInterface.instance.IsRoleUnlock(1));
		Assert.Equal(0, Menu.Diamonds);
	}

	[Fact]
	public void FragmentsUnlockRoles1And2()
	{
		Host host = Menu.Roles(54, 50, 55, 79, 21, 100);
		host.Do("click RolesPanel NextBtn");
		// The fragment price shows the amount held over the amount needed. With 50/50, the buy
		// uses the fragments and leaves Menu.Diamonds at 100.
		Assert.Equal("50/50", Label(host.Do("show RolesPanel"), "PayInfo/Info2/price"));
		host.Do("click RolesPanel BuyBtn");
		Assert.True(LTUIInterface.instance.IsRoleUnlock(1));
		Assert.Equal(0, ItemManager.instance.GetItemById(ItemID.Suipian4).quantity);
		Assert.Equal(100, Menu.Diamonds);	// the fragments went first, not the diamonds

		host.Do("click RolesPanel NextBtn");
		// Adding one Suipian5 makes role 2's fragments enough, and again only the fragments are
		// spent.
		ItemManager.instance.AddItem(ItemID.Suipian5, 1);
		host.Do("click RolesPanel BuyBtn");
		Assert.True(LTUIInterface.instance.IsRoleUnlock(2));
		Assert.Equal(0, ItemManager.instance.GetItemById(ItemID.Suipian5).quantity);
		Assert.Equal(100, Menu.Diamonds);
	}

	[Fact]
	public void Role3CostsFiftyThousandCoins()
	{
		// The count starts one short of 50000, so the buy prompts and leaves role 3 locked. Adding
		// the missing unit makes the same click unlock the role and empty Menu.Coins.
		Host host = Menu.Roles(20, 49999);
		for (int i = 0; i < 3; i++) host.Do("click RolesPanel NextBtn");
		host.Do("click RolesPanel BuyBtn");
		Assert.Contains("金币不够啦！是否花6元购买60000金币大礼包？", host.Do("show BuyCoinAlertView"));
		Assert.False(LTUIInterface.instance.IsRoleUnlock(3));
		host.Do("click BuyCoinAlertView CloseBtn");
		ItemManager.instance.AddItem(20, 1);
		host.Do("click RolesPanel BuyBtn");
		Assert.True(LTUIInterface.instance.IsRoleUnlock(3));
		Assert.Equal(0, Menu.Coins);
	}

	[Fact]
	public void Role4PaymentIsRefusedAndALockedRoleCannotStart()
	{
		Host host = Menu.Roles(21, 1000, 20, 100000);
		// From role 0, key A wraps back to role 4, whose buy sends the UnlockRole5 charge.
		// Answered unpaid, it changes no balance. GoBtn on the locked role then shows
		// LockRoleAlertView without leaving level 1.
		host.Do("key A");
		host.Do("click RolesPanel BuyBtn");
		Assert.Equal((int)ChargeID.UnlockRole5, Menu.LastPayment);
		host.Wait(0.5f);
		Assert.False(LTUIInterface.instance.IsRoleUnlock(4));
		Assert.Equal(1000, Menu.Diamonds);
		Assert.Equal(100000, Menu.Coins);
		host.Do("click RolesPanel GoBtn");
		Assert.True(TestGame.Shown("LockRoleAlertView"));
		Assert.Equal(1, Application.loadedLevel);
	}
}
