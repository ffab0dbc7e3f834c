/*
 * Plays a level-5 run until the boss road and checks that the boss wakes within 60 units of the
 * boat and throws bombs and coins. After 21 more seconds, one beaten boss must be counted and the
 * roads must turn normal again. Active finds live instances by prefab name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The boss road's boss wakes near the boat, throws for 20 s, leaves, and normal roads follow.
public class BossTests
{
	[Fact]
	public void BossThrowsBombsAndCoinsThenLeaves()
	{
		Host host = Runs.Start(5);
		Runs.Until(host, () => GroundManager.instance.groundType == GroundType.Boss, 90);
		Runs.Until(host, () => Active("BossBomb").Any(), 30);
		GameObject boss = Active("Boss1").Single();
		Assert.InRange(Vector3.Distance(boss.transform.position, RowingControl.instance.rowingBoatControl.transform.position), 0, 60);

		// The 10 s here plus the 11 s below pass the 20 s of throwing.
		host.Wait(10);
		Assert.True(Active("BossBomb").Length > 3);
		Assert.NotEmpty(Active("Gold"));
		host.Wait(11);
		Assert.Equal(1, Runs.Flags.beatBossCount);
		Assert.Equal(GroundType.Normal, GroundManager.instance.groundType);
		host.Wait(15);
		Assert.StartsWith("Road_", RainbowTests.LastRoad());
	}

	static GameObject[] Active(string name)
	{
		// Strips "(Clone)" so instantiated prefabs match their prefab name; inactive objects are
		// skipped.
		return Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>()
			.Where(g => g.activeInHierarchy && g.name.Replace("(Clone)", "") == name).ToArray();
	}
}
