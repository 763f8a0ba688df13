/*
 * Each test builds the main scene, usually shields the player and starts a run with space, then
 * steps frames and checks one behaviour of cubes, steering, camera, death, title, credits, music,
 * timer or scene extras.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the main scene.</summary>
public class MainSceneJobs : MainScene
{
	[Fact]
	public void CubesShrinkSpawnTheNextCycleColoursAndGo()
	{
		Build();
		Shield();
		Restart();
		CubeControl_V2 first = Live().Single();
		Frames(1);
		Assert.Equal(cubes.sideMaterials[first.colorPick], first.CubeSides[0].renderer.material);
		Assert.Equal(cubes.rimMaterials[first.colorPick], first.CubeRims[0].renderer.material);
		float alpha = first.rimMaterial.color.a;
		// The next cube appears once the first has shrunk below its spawn fraction of the start
		// scale; its colour pick is the next of three, so a pick of 2 is followed by 0.
		Until(() => Live().Length == 2);
		Assert.True(first.transform.localScale.x < first.scaleStart * first.scaleFractionForSpawnNext);
		Assert.NotEqual(alpha, first.rimMaterial.color.a);
		Assert.Equal((first.colorPick + 1) % 3, Live()[1].colorPick);
		// Below scaleDeact the sides stop colliding and the cube shrinks faster; when it leaves
		// the live set, its scale is at or under scaleMin.
		Until(() => first.transform.localScale.x <= first.scaleDeact);
		Assert.All(first.CubeSides, side => Assert.False(side.collider.enabled));
		Assert.True(first.shrinkSpeed > 6.5f);
		Until(() => !Live().Contains(first));
		Assert.True(first.transform.localScale.x <= first.scaleMin);
		// With the start screen off, the first cube is live without pressing space, and it is
		// given the scene's timer readout.
		Build(0, 0, () => Scenes.Find<CollisionBehavior>("PlayerCylinder").useStartScreen = false);
		Assert.Equal(time, Live().Single().timeReadoutScript);
	}

	[Fact]
	public void A90SeriesTurnsEachCubeAQuarterFromTheLast()
	{
		Build();
		cubes.chanceToSpawnOppositeSeries = 0;
		cubes.chanceToSpawn45Series = 0;
		cubes.chanceToSpawn90Series = 100;
		time.timer = 12;
		cubes.spawnNow = true;
		Frames(1);
		CubeControl_V2 first = cubes.nextCubeScript;
		Assert.Equal(1.1f, first.scaleStart, 3);
		cubes.spawnNow = true;
		Frames(1);
		// Each next cube starts a quarter turn on from the last one's z, wrapped to 0–360, so 300
		// is followed by 30; one cube of the series is left, and it is marked opposite.
		Assert.Equal((first.transform.eulerAngles.z + 90) % 360, cubes.nextCubeScript.startRotZ, 2);
		Assert.Equal(1, cubes.series90CountLeft);
		Assert.True(cubes.nextCubeScript.isOpposite);
	}

	[Fact]
	public void ArrowsTurnThePlayerAboutTheCamerasAxes()
	{
		Build();
		// On the title the player is dead, so the arrows turn only the camera holder and the
		// sphere stays at identity.
		Frames(10, "right");
		Assert.Equal(Quaternion.identity, sphere.rotation);
		Assert.True(Angle(holder.rotation, Quaternion.identity) > 1);
		Shield();
		Restart();
		Frames(10, "right");
		// The cylinder stays 0.3 from the origin, so turning moves it over that sphere without
		// changing its distance.
		Assert.True(player.transform.position.x > 0.1f);
		Assert.Equal(0.3f, player.transform.position.magnitude, 3);
		Frames(10, "up");
		Assert.True(player.transform.position.z > 0.05f);
	}

	[Fact]
	public void TheCameraHolderEasesToThePlayersRotation()
	{
		Build();
		Shield();
		Restart();
		Frames(20, "left");
		float behind = Angle(holder.rotation, sphere.rotation);
		// After 20 frames the holder trails the sphere by at least a degree but has also followed
		// it by at least a degree; 120 idle frames then shrink that gap to under a twentieth.
		Assert.InRange(behind, 1, Angle(Quaternion.identity, sphere.rotation) - 1);
		Frames(120);
		Assert.True(Angle(holder.rotation, sphere.rotation) < behind / 20);
	}

	[Fact]
	public void TheCameraWaitsAtMidHeightThenBounces()
	{
		Build(0, 9);
		Shield();
		Restart();
		Frames(50);
		Assert.Equal(2.5f, camera.localPosition.y, 1);
		// The minimum and maximum over 120 frames show the bounce spans about 2 to 3, half a unit
		// either side of the 2.5 resting height.
		float low = 9, high = 0;
		for (int i = 0; i < 120; i++)
		{
			Frames(1);
			low = Math.Min(low, camera.localPosition.y);
			high = Math.Max(high, camera.localPosition.y);
		}
		Assert.InRange(low, 2, 2.1f);
		Assert.InRange(high, 2.9f, 3);
	}

	[Fact]
	public void TouchingALiveCubeEndsTheRun()
	{
		Build();
		// No shield here, so the run ends on the first cube the player touches.
		Restart();
		Until(() => player.dead);
		Assert.Equal(player.colorHit, player.renderer.sharedMaterial.color);
		Assert.True(GameObject.FindGameObjectsWithTag("HitCubeFull").Single().GetComponent<CubeControl_V2>().dead);
		Assert.All(Live().Where(cube => cube.myTransform != null), cube => Assert.True(cube.dead));
		Assert.True(sphere.GetComponent<KeyboardRotationController>().dead);
		Assert.True(holder.GetComponent<RotateWithPlayerSphere>().dead);
		Assert.Equal(0.1f, player.mainCamera.nearClipPlane);
		Assert.True(player.SFXForFailure.audio.isPlaying);
		// After death the timer is frozen, the music stops and the camera settles at height 1.
		float stopped = time.timer;
		Frames(30);
		Assert.Equal(stopped, time.timer);
		Assert.False(player.audio.isPlaying);
		Assert.Equal(1, camera.localPosition.y, 1);
	}

	[Fact]
	public void RestartClearsTheCubesAndRevivesTheHitOne()
	{
		Build();
		Restart();
		Until(() => player.dead);
		CubeControl_V2[] flying = Live();
		CubeControl_V2 hit = GameObject.FindGameObjectsWithTag("HitCubeFull").Single().GetComponent<CubeControl_V2>();
		// The audio spot chosen for the run that just ended, kept to show that a restart picks a
		// different one.
		int spot = player.prevAudioSpotChoice;
		Frames(10);
		Restart();
		Assert.Equal(0, time.timer);
		Assert.False(player.dead);
		Assert.False(hit.dead);
		Assert.NotEqual(spot, player.prevAudioSpotChoice);
		Assert.Equal(player.audioSpotArray[player.prevAudioSpotChoice], player.audio.time, 1);
		Assert.True(player.audio.isPlaying);
		Assert.Equal("PatternOneOpen(Clone)", Live().Single().name);
		Assert.All(flying, cube => Assert.DoesNotContain(cube, Live()));
		Assert.False(player.startScreenText.active);
	}

	[Fact]
	public void TheGameOpensOnTheTitleWithTheBest()
	{
		// 12.34 against the 60-second goal is about 20.6 percent, and the text shows 20.
		Build(12.34f);
		Assert.True(player.dead);
		Assert.True(player.startScreenText.active);
		Assert.Equal("PERSONAL BEST: 12.34", player.personalBestTextMesh.text);
		Assert.Equal(" (20% complete)", player.percentageTextMesh.text);
		Assert.False(player.newBestText.active);
		Assert.Empty(Live());
		// A best of 0.2 is beaten during the run, so one frame after death the new-best text shows
		// and the best line carries the run's time to two decimals.
		Build(0.2f);
		Restart();
		Until(() => player.dead);
		Frames(1);
		Assert.True(player.newBestText.active);
		Assert.Equal("PERSONAL BEST: " + time.timer.ToString("0.00"), player.personalBestTextMesh.text);
	}

	[Fact]
	public void CreditsResetTheBestAndEscapeQuits()
	{
		Build(5);
		// Pressing c on the title opens the credits; 45 frames later the holder has turned to
		// within 5 degrees of the credits view.
		Frames(1, "c");
		Assert.True(player.isInCredits);
		Frames(45);
		Assert.True(Angle(holder.rotation, player.creditsHolder.transform.rotation) < 5);
		Frames(1, "r");
		Assert.Equal(0, time.highscore);
		// The default of -1 shows that 0 was actually stored rather than missing.
		Assert.Equal(0, PlayerPrefs.GetFloat("highscore", -1));
		Assert.NotEqual(Color.black, player.mainCamera.backgroundColor);
		Assert.True(player.SFXForReset.audio.isPlaying);
		// The first escape only leaves the credits; a later escape from the title quits.
		Frames(1, "escape");
		Assert.False(player.isInCredits);
		Assert.False(Engine.quit);
		Frames(50);
		Frames(1, "escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MusicJumpsBetweenSpotsAndMutes()
	{
		Build();
		Assert.False(player.audio.isPlaying);
		Assert.Equal(0, player.audio.time);
		Shield();
		Restart();
		// A run starts the music at one of three spots: 40, 80 or 120 seconds.
		Assert.Contains(Mathf.Floor(player.audio.time), new float[] { 40, 80, 120 });
		player.audio.time = 164;
		Frames(1);
		Assert.True(player.audio.time < 0.1f);
		Frames(1, "m");
		Assert.Equal(0, AudioListener.volume);
		Frames(1);
		Frames(1, "m");
		Assert.Equal(1, AudioListener.volume);
		// Re-enabling the collider lets a cube kill the player; afterwards the music sits at 120
		// seconds, pitched down, at half volume.
		player.collider.enabled = true;
		Until(() => player.dead);
		Frames(1);
		Assert.Equal(120, player.audio.time, 0);
		Assert.True(player.audio.pitch < 1);
		Assert.Equal(0.5f, player.audio.volume);
	}

	[Fact]
	public void TheTimerCountsFlashesANewBestAndSavesIt()
	{
		Build(0.5f);
		Shield();
		Restart();
		// With a best of 0.5, 30 frames bring the timer to 0.50 without beating it, and the 31st
		// frame beats it, starting the sound and the white background.
		Frames(30);
		Assert.Equal("0.50", time.textMesh.text);
		Assert.False(time.isNewHighScore);
		Frames(1);
		Assert.True(time.isNewHighScore);
		Assert.True(time.scoreSFX.audio.isPlaying);
		Assert.Equal(Color.white, player.mainCamera.backgroundColor);
		player.collider.enabled = true;
		Until(() => player.dead);
		Frames(1);
		Assert.Equal(time.timer, PlayerPrefs.GetFloat("highscore", 0));
		float saved = time.timer;
		Scenes.BuildMain(0);
		Frames(1);
		Assert.Equal(saved, Scenes.Find<TimeReadoutScript>("TimeReadout").highscore);
	}

	[Fact]
	public void TheFloatingReadoutFollowsThePlayer()
	{
		Build(0.2f);
		Transform floating = GameObject.Find("FloatingTimeReadout").transform;
		// The floating readout is hidden at zero scale on the title.
		Assert.Equal(Vector3.zero, floating.localScale);
		Shield();
		Restart();
		Frames(30, "right");
		// After 30 frames the run's 0.50 beats the 0.2 best, so the readout and its clone end in
		// an exclamation mark, and the readout sits on the player at scale 0.4.
		Assert.Equal("0.50!", floating.GetComponent<TextMesh>().text);
		Assert.Equal("0.50!", Scenes.Find<TextMesh>("FloatingTimeReadoutClone").text);
		Assert.Equal(0, (floating.position - player.transform.position).magnitude, 4);
		Assert.Equal(0.4f, floating.localScale.x);
	}

	[Fact]
	public void NotificationsRiseOnANewBestAndALevel()
	{
		Build(0.2f, 9.5f);
		// Over the 60 frames the timer runs from 9.5 to 10.5; both notifications rise from below,
		// the best one ending higher than the level one.
		Transform best = GameObject.Find("HighscoreNotification").transform, level = GameObject.Find("LevelNotification").transform;
		Assert.Equal(-2.79f, best.localPosition.y, 2);
		Shield();
		Restart();
		Frames(60);
		Assert.Equal("High Score!", best.GetComponent<TextMesh>().text);
		Assert.True(best.localPosition.y > -1);
		Assert.True(level.localPosition.y > -2.5f && level.localPosition.y < best.localPosition.y);
	}

	[Fact]
	public void ARimPushesThePlayerBack()
	{
		Build();
		Shield();
		player.dead = false;
		sphere.GetComponent<KeyboardRotationController>().dead = false;
		sphere.localEulerAngles = new Vector3(0, 0, 315);
		CubeControl_V2 cube = ((GameObject)UnityEngine.Object.Instantiate(cubes.cubePatterns[0], Vector3.zero, Quaternion.identity)).GetComponent<CubeControl_V2>();
		cube.cubeController = cubes.gameObject;
		cube.startRotRandom = false;
		cube.startRotX = cube.startRotZ = 0;
		cube.scaleStart = 0.424f;
		// The cube is fixed at scale 0.424 with no random rotation; holding up for 20 frames turns
		// the sphere only 5 to 35 degrees, because the rim pushes it back.
		cube.dead = true;
		Frames(1);
		Quaternion start = sphere.rotation;
		Frames(20, "up");
		Assert.InRange(Angle(start, sphere.rotation), 5, 35);
	}

	[Fact]
	public void TheOuterSphereShowsWhereEdgesReachIt()
	{
		Build();
		MeshRenderer outer = Scenes.Find<MeshRenderer>("OuterSphere");
		Shield();
		Restart();
		Frames(10);
		// The outer sphere stays hidden at first and, once shown, uses the rim material of one of
		// the live cubes.
		Assert.False(outer.enabled);
		Until(() => outer.enabled);
		Assert.Contains(outer.material, Live().Select(cube => cube.rimMaterial));
	}

	[Fact]
	public void SceneExtrasDoTheirPart()
	{
		Build();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.False(GameObject.Find("EditorGuides").transform.GetChild(0).gameObject.active);
		Transform backdrop = GameObject.Find("Backdrop").transform;
		float turn = backdrop.eulerAngles.y;
		int collections = GC.CollectionCount(2);
		Frames(1);
		// Adding 360 before the modulo keeps the step positive when the angle wraps past 0: going
		// from 355 to 5 gives 10.
		Assert.InRange((backdrop.eulerAngles.y - turn + 360) % 360, 5, 20);
		Frames(29);
		Assert.True(GC.CollectionCount(2) > collections);
		Shield();
		Restart();
		Until(() => Live().Any(cube => cube.name == "PatternTwoOpen(Clone)"));
		Frames(5);
		Transform pulsing = Live().Single(cube => cube.name == "PatternTwoOpen(Clone)").CubeRims[1].transform;
		Assert.InRange(pulsing.localScale.x, 1, 1.05f);
		Assert.Equal(1, pulsing.localScale.y);
		LineRenderer line = Live()[0].transform.Find("Line").GetComponent<LineRenderer>();
		// The line runs from the cube to the origin and is switched off once the cube is within
		// 0.5 of it.
		Assert.Equal(line.transform.position, line.GetPosition(0));
		Assert.Equal(Vector3.zero, line.GetPosition(1));
		Until(() => line.transform.position.magnitude <= 0.5f);
		Frames(1);
		Assert.False(line.enabled);
	}
}
