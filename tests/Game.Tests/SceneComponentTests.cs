/*
 * Samples animated scene objects frame by frame: the menu role's face and eyes, the gull on its
 * spline, the bobbing boxes and bombs, and a rider's Beaten, Die and Row animations. Live finds
 * only active components, and Frame advances the game by one engine frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The animated scene components in the menu and in a run.
public class SceneComponentTests
{
	static T[] Live<T>() where T : Component
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
	}

	static void Frame(Host host) { host.Wait(Engine.FrameTime); }

	[Fact]
	public void TheRoleInTheMenuSaysHelloThenMovesItsEyes()
	{
		Host host = TestGame.Boot();
		HumanFaceAnim face = GameObject.Find("Start").GetComponentInChildren<HumanFaceAnim>();
		HumanFace eyes = face.GetComponent<HumanFace>();
		// PlayID 3 plays Hello and moves to 1 with idle_01 within 3 s. Over the next 3 s the eyes
		// must show both TexID 0 and TexID 1.
		Assert.Equal(3, face.PlayID);
		Assert.True(face.animation.IsPlaying("Hello"));
		Runs.Until(host, () => face.PlayID == 1, 3);
		Assert.True(face.animation.IsPlaying("idle_01"));
		bool open = false, half = false;
		for (int i = 0; i < 3 / Engine.FrameTime; i++, Frame(host))
		{
			open |= eyes.TexID == 0;
			half |= eyes.TexID == 1;
		}
		Assert.True(open && half);
	}

	[Fact]
	public void TheGullLoopsAlongItsSpline()
	{
		Host host = Runs.Start(1);
		SplineRunTest gull = Live<SplineRunTest>().Single();
		Transform path = gull.splineCtrl.transform;
		List<int> passed = new List<int>();
		// Over two spline durations, records each control point the gull comes within 0.01 of,
		// skipping repeats of the last one. The points must follow in order and wrap; for example,
		// with 5 children, 4 is followed by 0.
		for (int i = 0; i < 2 * gull.splineCtrl.Duration / Engine.FrameTime; i++, Frame(host))
		{
			for (int n = 0; n < path.childCount; n++)
				if (Vector3.Distance(gull.transform.position, path.GetChild(n).position) < 0.01f && (passed.Count == 0 || passed.Last() != n)) passed.Add(n);
		}
		Assert.True(passed.Count >= 8);
		for (int i = 1; i < passed.Count; i++) Assert.Equal((passed[i - 1] + 1) % path.childCount, passed[i]);
	}

	[Fact]
	public void BoxesAndBombsBobOnTheWater()
	{
		Host host = Runs.Start(5);
		Transform boat = RowingControl.instance.rowingBoatControl.transform;
		System.Func<Transform> ahead = () => Live<TresureBox>().Select(b => b.transform).Concat(Live<BalloonBomb>().Select(b => b.transform))
			.Where(t => t.position.z > boat.position.z + 60).FirstOrDefault();
		Runs.Until(host, () => ahead() != null, 60);
		Transform floating = ahead();
		float low = float.MaxValue, high = float.MinValue;
		for (int i = 0; i < 2 / Engine.FrameTime; i++, Frame(host))
		{
			low = Mathf.Min(low, floating.localPosition.y);
			high = Mathf.Max(high, floating.localPosition.y);
		}
		Assert.InRange(high - low, 0.29f, 0.3001f);
	}

	[Fact]
	public void RidersAreBeatenDieAndRowAgainWhenRevived()
	{
		Host host = Runs.Start(2);
		Animations rider = Healthy.instance.Player_01.GetComponent<Animations>();
		Assert.Equal(1, rider.PlayAnimID);
		Runs.Hit(host);
		Frame(host);
		Assert.True(rider.animation.IsPlaying("Beaten"));
		Runs.Until(host, () => rider.PlayAnimID == 1, 1);
		Frame(host);
		Assert.True(rider.animation.IsPlaying("Row"));

		Runs.Die(host);
		Assert.True(rider.animation.IsPlaying("Die"));
		// Ten of ItemID.Diamond pay for the revive, which puts the rider back to Row.
		ItemManager.instance.AddItem(ItemID.Diamond, 10);
		host.Do("click ResurrectPanel ResurrectBtn");
		Assert.True(rider.animation.IsPlaying("Row"));
	}
}
