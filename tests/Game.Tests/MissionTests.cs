using System.Linq;
using UnityEngine;
using Xunit;

// The first random mission brings the Xiaobai pet at the server's pet distance.
public class MissionTests
{
	[Fact]
	public void ReachingThePetDistanceAddsXiaobai()
	{
		Host host = Runs.Start(3);
		Assert.Equal(RandomMissionType.Xiaobai, RandomMissionManager.instance.curMissionType);
		Assert.Equal(1500, RandomMissionManager.instance.targetDistance);
		ShipsControl ship = RowingControl.instance.rowingBoatControl.shipControl;
		Runs.Until(host, () => Runs.Flags.runDistance >= 1400, 120);
		Assert.Null(ship.Player2);
		Runs.Until(host, () => Object.FindObjectsOfType(typeof(AlertItem)).Any(a => ((AlertItem)a).GetComponent<UILabel>().text == "获得小白"), 10);
		Assert.Equal(1, ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity);
		Assert.NotNull(ship.Player2);
		Assert.Same(ship.Player2, Healthy.instance.Player_02);
		Assert.Equal(RandomMissionType.None, RandomMissionManager.instance.curMissionType);

		// a prop award later in the run keeps the hearts that were lost
		Runs.Hit(host);
		RandomMissionManager.instance.curMissionType = RandomMissionType.PropItem;	// one of the missions the resurrect panel draws
		RandomMissionManager.instance.targetDistance = (int)Runs.Flags.runDistance + 20;
		System.Func<int> props = () => new[] { PropType.Magnet, PropType.Shield, PropType.StartRideShark }.Sum(p => LTUIInterface.instance.GetPropNum(p));
		Runs.Until(host, () => props() == 1, 20);
		Assert.Contains("Hearts/heart3: [xr_kongxin]", host.Do("show GameRunPanel"));
	}
}
