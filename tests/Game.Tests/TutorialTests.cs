/*
 * Plays a fresh player's first run, which is the tutorial, and a second run after returning to the
 * menu. StartRun goes from MainPanel through RolesPanel and waits for either the run panel or the
 * intro, since only non-tutorial runs show SkipCGPanel.
 */
using UnityEngine;
using Xunit;

// The first run is the tutorial, with its panel and roads, props and missions off; the second is not.
public class TutorialTests
{
	static string RoadUnderBoat { get { return RowingControl.instance.rowingBoatControl.ScenesPointing.name; } }

	static void StartRun(Host host)
	{
		host.Do("click MainPanel StartBtn");
		Runs.Until(host, () => TestGame.Shown("RolesPanel"), 10);
		// back from a run the menu may offer the locked fifth role; the next one is the first
		if (!LTUIInterface.instance.IsRoleUnlock(LTUIManager.instance.GetPanel("RolesPanel").GetComponent<RolesUI>().curRoleId))
			host.Do("click RolesPanel NextBtn");
		host.Do("click RolesPanel GoBtn");
		Runs.Until(host, () => TestGame.Shown("GameRunPanel") || TestGame.Shown("SkipCGPanel"), 30);
	}

	[Fact]
	public void FirstRunIsTheTutorialAndTheSecondIsNot()
	{
		Host host = TestGame.Boot();
		StartRun(host);
		Assert.Null(LTUIManager.instance.GetPanel("SkipCGPanel"));
		Assert.True(TestGame.Shown("TutorialPanel"));
		Assert.Null(LTUIManager.instance.GetPanel("UseGamePropsPanel"));
		Assert.StartsWith("Tutorial_1", RoadUnderBoat);
		ItemManager.instance.AddItem(ItemID.Magnet, 1);
		// In the tutorial, the magnet button neither spends the magnet nor starts its timer.
		host.Do("click GameRunPanel Magnet");
		Assert.Equal(1, LTUIInterface.instance.GetPropNum(PropType.Magnet));
		Assert.Equal(0, PowerupManager.instance.MagnetDurationPercent());
		Runs.Until(host, () => RoadUnderBoat.StartsWith("Tutorial_3"), 20);
		Assert.True(TestGame.Shown("TutorialPanel"));
		Assert.Equal(RandomMissionType.None, RandomMissionManager.instance.curMissionType);

		// The tutorial ends when the boat reaches the first Road_1_ road: the panel hides and
		// isTutorial turns false.
		Runs.Until(host, () => RoadUnderBoat.StartsWith("Road_1_"), 10);
		Assert.False(TestGame.Shown("TutorialPanel"));
		Assert.False(TutorialManager.instance.isTutorial);
		host.Do("click GameRunPanel PauseBtn");
		host.Do("click GamePausePanel BackMenuBtn");
		host.Do("click BackMainPanel ConfirmBtn");
		Runs.Until(host, () => TestGame.Shown("MainPanel"), 10);

		// The second run shows the intro and, once it is skipped, starts on Road_1_ with no
		// tutorial panel.
		StartRun(host);
		Assert.False(TutorialManager.instance.isTutorial);
		host.Do("click SkipCGPanel SkipBtn");
		Assert.StartsWith("Road_1_", RoadUnderBoat);
		Assert.False(TestGame.Shown("TutorialPanel"));
	}
}
