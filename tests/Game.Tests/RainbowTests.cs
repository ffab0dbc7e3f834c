using System.Linq;
using UnityEngine;
using Xunit;

// The rainbow pickup lays rainbow roads with their music until the rainbow road's end.
public class RainbowTests
{
	[Fact]
	public void RainbowPickupLaysRainbowRoadsUntilItsEnd()
	{
		Host host = Runs.Start(3);
		Runs.Until(host, () => GameObject.Find("RainbowPickup") != null, 120);
		Assert.True(GameObject.Find("RainbowPickup").transform.position.y < 5);	// on the laid road, in reach
		AudioSource ui = LTUIManager.instance.audio;
		int music = Runs.Played(ui, MusicManager.instance.enterRainbow);
		host.Do("trigger RainbowPickup");
		Assert.True(RainbowManger.instance.isInRainbow);
		Assert.Equal(music + 1, Runs.Played(ui, MusicManager.instance.enterRainbow));
		Runs.Until(host, () => LastRoad().StartsWith("Rainbow_4_"), 20);

		host.Do("trigger RainbowExit");
		Assert.False(RainbowManger.instance.isInRainbow);
		host.Wait(15);
		Assert.StartsWith("Road_", LastRoad());
	}

	// The road laid furthest ahead.
	public static string LastRoad()
	{
		return Object.FindObjectsOfType(typeof(MapNode)).Cast<MapNode>().Where(n => n.gameObject.activeInHierarchy)
			.OrderBy(n => n.transform.position.z).Last().name;
	}
}
