/*
 * Checks rowing in runs: distance, time and score build up at the boat's speed, and swipes move
 * the boat between three lanes 3 units apart. Roads are laid ahead, recycled into pools and passed
 * with milestone banners. Each test reads RowingControl's boat and Runs.Flags after waiting whole
 * frames or seconds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The boat rows down the roads, changes lane by swipe, counts distance, time and score; roads are laid and recycled.
public class RowingTests
{
	static RowingBoatControl Boat { get { return RowingControl.instance.rowingBoatControl; } }

	[Fact]
	public void RowingCountsDistanceTimeAndScoreAtTheBoatsSpeed()
	{
		Host host = Runs.Start(1);
		for (int second = 0; second < 20; second++)
		{
			// Each outer step waits 32 frames and expects the distance to grow by the sum of speed
			// × frame time, within 0.2. Summing frame by frame follows any speed change between
			// frames.
			float distance = Runs.Flags.runDistance, expected = 0;
			for (int frame = 0; frame < 32; frame++)
			{
				expected += Boat.GetBoatSpeed() * Engine.FrameTime;
				host.Wait(Engine.FrameTime);
			}
			Assert.InRange(Runs.Flags.runDistance - distance, expected - 0.2f, expected + 0.2f);
		}
		Assert.InRange(Runs.Flags.runTime, 20f, 20.2f);
		// After 20 steps, run time is between 20 and 20.2 s, distance lies between 20 × Speed_Move
		// and 20 × (Speed_Move + 3), and score equals distance.
		Assert.InRange(Runs.Flags.runDistance, 20 * Boat.Speed_Move, 20 * (Boat.Speed_Move + 3));
		Assert.Equal(Runs.Flags.runDistance, Runs.Flags.runScore, 2);
		// the labels were set in the last frame, before or after that frame's stroke
		string screen = host.Do("show GameRunPanel");
		// Reads the integer before 米 in the distance label. The label may lag the flag by one
		// frame's stroke, so it lies between distance minus one frame's travel and distance, both
		// truncated.
		int shown = int.Parse(Regex.Match(screen, "Top/Distance/num: \"(\\d+)米\"").Groups[1].Value);
		Assert.InRange(shown, (int)(Runs.Flags.runDistance - Boat.GetBoatSpeed() * Engine.FrameTime), (int)Runs.Flags.runDistance);
		Assert.Contains("Top/Score/num: \"" + shown + "\"", screen);
	}

	[Fact]
	public void SwipesMoveTheBoatOneLaneAndStopAtTheEdge()
	{
		Host host = Runs.Start(1);
		// Starting from the middle lane 0, left gives -1, right gives 0, right gives 1, and a
		// further right stays at 1. The boat's local x is 3 × lane.
		int[] lanes = { -1, 0, 1, 1 };
		string[] swipes = { "left", "right", "right", "right" };
		for (int i = 0; i < swipes.Length; i++)
		{
			host.Do("swipe " + swipes[i]);
			host.Wait(1);
			Assert.Equal(lanes[i], Boat.PathId);
			Assert.Equal(3f * lanes[i], Boat.Child.localPosition.x, 1);
		}
	}

	// Roads in the pools and on the river, pooled obstacles and coins.
	static int Pooled()
	{
		// Sums the roads held in AssetManager's pool lists, SpawnManager's children and the Coins
		// children. The test keeps this total between 100 and 400.
		return AssetManager.instance.dicArrys.Sum(d => d.Values.Sum(l => l.Count)) + SpawnManager.instance.transform.childCount
			+ AssetManager.instance.transform.Find("Coins").childCount;
	}

	[Fact]
	public void RoadsAreLaidAheadRecycledAndThePoolStaysBounded()
	{
		Host host = Runs.Start(5);
		List<string> banners = new List<string>();
		int stay = 0;
		for (int second = 0; second < 400; second++)
		{
			host.Wait(1);
			MapNode[] laid = Object.FindObjectsOfType(typeof(MapNode)).Cast<MapNode>().Where(n => n.gameObject.activeInHierarchy).ToArray();
			float boatZ = Boat.transform.position.z;
			Assert.True(laid.Max(n => n.EndPoint.position.z) - boatZ >= GroundManager.instance.layAhead);
			MapNode under = Boat.ScenesPointing.GetComponent<MapNode>();
			Assert.InRange(boatZ, under.StartPoint.position.z, under.EndPoint.position.z);
			Assert.InRange(laid.Length, 3, 6);
			Assert.InRange(Pooled(), 100, 400);
			// each milestone banner slides in, stays a moment and goes
			string banner = Regex.Match(host.Do("show GameRunPanel"), "DistancePanel/label: \"(\\d+)米\"").Groups[1].Value;
			// stay counts the consecutive seconds a banner shows and resets to 0 when none shows.
			// A banner is recorded on its first second and must show for no more than 3 seconds.
			stay = banner.Length > 0 ? stay + 1 : 0;
			Assert.InRange(stay, 0, 3);
			if (stay == 1) banners.Add(banner);
		}
		Assert.Equal(new[] { "500", "1000", "2000", "3000" }, banners.Take(4));
		Assert.True(Runs.Flags.beatBossCount >= 1);
		Assert.NotEqual(scenes.Scene01, GroundManager.instance.SceneID);
	}
}
