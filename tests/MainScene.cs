/*
 * Base for the scene tests. Build stores a best score, builds the main scene, runs a hook before
 * the first frame and caches the objects the tests check. Frames and Until step the engine with
 * keys held. Tests run one at a time because they share PlayerPrefs and scene lookups.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Steps the scenes as Play builds them, frame by frame; a script error fails the test.</summary>
public abstract class MainScene : IDisposable
{
	protected CollisionBehavior player;
	protected TimeReadoutScript time;
	protected CubeControllerScript cubes;
	protected Transform sphere, holder, camera;

	protected void Build(float best = 0, float timerStart = 0, Action beforeStart = null)
	{
		PlayerPrefs.SetFloat("highscore", best);
		Scenes.BuildMain(timerStart);
		if (beforeStart != null) beforeStart();
		Frames(1);
		player = Scenes.Find<CollisionBehavior>("PlayerCylinder");
		time = Scenes.Find<TimeReadoutScript>("TimeReadout");
		cubes = Scenes.Find<CubeControllerScript>("CubeController");
		sphere = GameObject.Find("PlayerSphere").transform;
		holder = GameObject.Find("Camera Holder").transform;
		camera = GameObject.Find("Main Camera").transform;
	}

	protected static void Frames(int count, params string[] keys)
	{
		for (int i = 0; i < count; i++) Engine.Step(keys);
	}

	protected static void Until(Func<bool> done, int limit = 3600)
	{
		for (int i = 0; i < limit && !done(); i++) Engine.Step(new string[0]);
		// Checked again after the loop, so running out of frames fails the test instead of passing
		// it silently.
		Assert.True(done());
	}

	protected static CubeControl_V2[] Live()
	{
		return GameObject.FindGameObjectsWithTag("CubeFullTag").Select(o => o.GetComponent<CubeControl_V2>()).ToArray();
	}

	// Keeps the player alive: its collider touches nothing.
	protected void Shield() { player.collider.enabled = false; }

	protected void Restart() { Frames(1, "space"); }

	protected static float Angle(Quaternion a, Quaternion b)
	{
		// Abs makes q and -q count as the same rotation, and Min stops rounding above 1 from
		// making Acos return NaN; identity against a 90-degree turn gives a dot of 0.707, so
		// 2·acos gives 90 degrees.
		float dot = Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
		return (float)(2 * Math.Acos(Math.Min(1, dot)) * 180 / Math.PI);
	}

	public void Dispose() { Assert.Equal(0, Engine.errors); }
}
