/*
 * Each test uses Chances to rebuild the scene and set the series chances and timer, then uses
 * Spawn to force one cube per frame. It checks the next cube's pattern, colour, rotation, scale
 * and the series counters left.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>How CubeControllerScript picks the next cube: chances, grace periods, series and transitions.</summary>
public class SeriesRules : MainScene
{
	/// <summary>
	/// Build must come first because it replaces the scene and its controller; the early 90
	/// guarantee is turned off so only the given chances decide.
	/// </summary>
	void Chances(int opposite, int ninety, int fortyFive, float timer)
	{
		Build();
		cubes.chanceToSpawnOppositeSeries = opposite;
		cubes.chanceToSpawn90Series = ninety;
		cubes.chanceToSpawn45Series = fortyFive;
		cubes.doGuaranteeEarly90 = false;
		time.timer = timer;
	}

	CubeControl_V2 Spawn()
	{
		// After this frame, nextCubeScript refers to the cube just spawned.
		cubes.spawnNow = true;
		Frames(1);
		return cubes.nextCubeScript;
	}

	[Fact]
	public void NormalCubesStepThroughPatternsAndColours()
	{
		Chances(0, 0, 0, 12);
		CubeControl_V2 first = Spawn(), second = Spawn();
		Assert.False(cubes.isInSeries);
		Assert.Equal("PatternOneOpen(Clone)", first.name);
		Assert.Equal("PatternTwoOpen(Clone)", second.name);
		Assert.Equal((first.colorPick + 1) % 3, second.colorPick);
		Assert.True(second.startRotRandom);
		Assert.Equal(2, cubes.cubeCountSinceLastPattern);
	}

	[Fact]
	public void AnOppositeSeriesTurnsHalfWayAndMayLeadToA90Series()
	{
		Chances(100, 0, 0, 12);
		cubes.chanceOppositeSpawns90 = 100;
		// The repeat roll passes at or below the chance plus timer / 4, here -4 + 3, so it never does.
		cubes.chanceToRepeatOppositeSeries = -4;
		CubeControl_V2 first = Spawn(), second = Spawn();
		// An opposite cube starts half a turn on, so a last z of 100 gives 280.
		Assert.Equal((first.transform.eulerAngles.z + 180) % 360, second.startRotZ, 2);
		Assert.Equal(cubes.seriesOppositeRimMod, second.rimAlphaModifier);
		Assert.Equal(0, cubes.seriesOppositeCountLeft);
		Assert.Equal(cubes.series90DefaultCount, cubes.series90CountLeft);
		Assert.True(cubes.isInSeries);
	}

	[Fact]
	public void InsideTheGracePeriodNoSeriesButTheEarly90AndThe45Bonus()
	{
		// At timer 4 no series starts even with every chance at 100; at timer 5 the guaranteed
		// early 90 series does.
		Chances(100, 100, 100, 4);
		cubes.doGuaranteeEarly90 = true;
		Spawn();
		Assert.False(cubes.isInSeries);
		time.timer = 5;
		Spawn();
		Assert.True(cubes.prevCubeSeries90);
		Assert.True(cubes.guaranteed90Fulfilled);
		Chances(0, 0, 0, 9);
		CubeControl_V2 first = Spawn();
		Assert.Equal(cubes.series45DefaultCount - 1, cubes.series45CountLeft);
		Assert.Equal(1.1f, first.scaleStart, 3);
		// A 45 bonus cube starts at 1.1 and spawns the next cube at (1.1 - 0.2) × 0.7 / 1.1 ≈
		// 0.573 of that scale; the next cube turns 270 on and starts at 0.9.
		Assert.Equal((1.1f - 0.1f - 0.1f) * 0.7f / 1.1f, first.scaleFractionForSpawnNext, 3);
		Assert.True(first.restrictSeriesRotation);
		CubeControl_V2 second = Spawn();
		Assert.Equal((first.transform.eulerAngles.z + 270) % 360, second.startRotZ, 2);
		Assert.Equal(0.9f, second.scaleStart, 3);
	}

	[Fact]
	public void Blinking45RimsToggleEveryFifthFrame()
	{
		Chances(0, 0, 0, 9);
		CubeControl_V2 cube = Spawn();
		Assert.True(cube.doBlinkRim);
		List<bool> shown = new List<bool>();
		for (int i = 0; i < 11; i++)
		{
			Frames(1);
			shown.Add(cube.CubeRims[0].active);
		}
		// The rim is shown for four frames, hidden for five, then shown again.
		Assert.Equal(new[] { true, true, true, true, false, false, false, false, false, true, true }, shown);
	}

	[Fact]
	public void A45SeriesCanCarryOnAsA90SeriesWithoutAnEnlargedCube()
	{
		Chances(0, 0, 0, 9);
		cubes.chance45Spawns90 = 100;
		for (int i = 0; i < cubes.series45DefaultCount; i++) Spawn();
		Assert.True(cubes.prevCubeSeries90);
		CubeControl_V2 next = Spawn();
		// A 90 series carried on from a 45 series starts at the normal 0.9 rather than with an
		// enlarged cube.
		Assert.Equal(0.9f, next.scaleStart, 3);
		Assert.Equal(cubes.series90DefaultCount - 1, cubes.series90CountLeft);
	}

	[Fact]
	public void Late90SeriesMayReverseAndTurnFreely()
	{
		foreach (float timer in new float[] { 12, 40 })
		{
			Chances(0, 100, 0, timer);
			cubes.chanceToRepeat90Series = 100;
			HashSet<float> turns = new HashSet<float>();
			CubeControl_V2 previous = Spawn();
			for (int i = 0; i < 40; i++)
			{
				CubeControl_V2 next = Spawn();
				// Adding 360.5 keeps the turn positive and lets Floor round a float such as 89.999
				// to 90.
				turns.Add(Mathf.Floor((next.startRotZ - previous.transform.eulerAngles.z + 360.5f) % 360));
				Assert.Equal(timer <= cubes.endTimeForRestrictingSeriesRotation, next.restrictSeriesRotation);
				previous = next;
			}
			// Before timeReverse90Starts every turn is 90; later, some turns are 270, the reverse
			// way.
			Assert.Equal(timer < cubes.timeReverse90Starts ? new HashSet<float> { 90 } : new HashSet<float> { 90, 270 }, turns);
		}
	}

	[Fact]
	public void ResumingFromTheEmptyGoalStartsThreeOppositeCubes()
	{
		Chances(0, 0, 0, 60);
		cubes.ResumeFromEmptyGoal();
		Spawn();
		// Two more opposite cubes are left after this one, three in all.
		Assert.Equal(2, cubes.seriesOppositeCountLeft);
		Assert.True(cubes.nextCubeScript.isOpposite);
	}
}
