/*
 * Each test pins a limit behind the main scene's behaviour: best-score thresholds, credits keys,
 * the 60-second goal, camera shake and bounce, steering modes and rim pulsing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the main scene's jobs rest on, related cases together.</summary>
public class MainSceneRules : MainScene
{
	[Fact]
	public void ABestNeedsAHundredthMoreAndATenthToFlash()
	{
		// A start 0.005 above the best of 5 does not replace it after one frame, but a start 0.02
		// above does.
		Build(5, 5.005f);
		Assert.Equal(5, PlayerPrefs.GetFloat("highscore", 0));
		Build(5, 5.02f);
		Assert.Equal(5.02f, PlayerPrefs.GetFloat("highscore", 0));
		// A best of 0.05 is passed at once, yet after 30 frames nothing flashes, because flashing
		// needs a best of at least a tenth.
		Build(0.05f);
		Shield();
		Restart();
		Frames(30);
		Assert.False(time.isNewHighScore);
		Build(61);
		Assert.Equal(" (100%! Congratulations!)", player.percentageTextMesh.text);
	}

	[Fact]
	public void ResetNeedsTheCreditsAndABestAndSpinningHoldsOffUpAndDown()
	{
		Build(5);
		Frames(1, "r");
		Assert.Equal(5, time.highscore);
		Frames(1, "c");
		Frames(1, "up", "down");
		Assert.True(player.dead);
		Frames(1, "space");
		Assert.False(player.dead);
		Assert.False(player.isInCredits);
		Build(0);
		Frames(1, "c");
		Frames(50);
		Frames(1, "r");
		Assert.False(player.SFXForReset.audio.isPlaying);
	}

	[Fact]
	public void TheGoalSnapsTo60ClearsTheCubesThenPlayResumes()
	{
		Build(0, 59.5f);
		Shield();
		Restart();
		// Starting at 59.5, the timer stops at exactly 60, the cubes are cleared, and the main
		// track is muted while the underwater music plays.
		Until(() => time.goalHandled);
		Assert.Equal(60, time.timer);
		Frames(2);
		Assert.Empty(Live());
		Assert.True(player.underwaterMusic.audio.isPlaying);
		Assert.True(player.audio.mute);
		Assert.Equal("60.00!\n \n \n Thanks for \n \n \n Playing!", Scenes.Find<TextMesh>("FloatingTimeReadout").text);
		// The timer holds at 60 through the 240 frames; when the empty goal ends, play resumes
		// with an opposite cube and a bounce reach of 4.
		Frames(240);
		Assert.Equal(60, time.timer);
		Until(() => !time.doingEmptyGoal);
		Frames(2);
		Assert.NotEmpty(Live());
		Assert.True(cubes.nextCubeScript.isOpposite);
		Assert.True(time.timer > 60);
		Assert.False(player.underwaterMusic.audio.isPlaying);
		Assert.False(player.audio.mute);
		Assert.Equal(4, camera.GetComponent<CameraBounce>().maxDistance);
	}

	[Fact]
	public void TheCameraShakesBefore60AndAHighBestEndsTheDelayedBounce()
	{
		Build(0, 56);
		Shield();
		Restart();
		Frames(2);
		Assert.InRange(camera.localPosition.x, -0.01f, 0.01f);
		Assert.NotEqual(0, camera.localPosition.x);
		Assert.NotEqual(0, camera.localPosition.z);
		// A best of 25 turns off the delayed bounce; resetting the best in the credits turns it
		// back on a frame later.
		Build(25);
		CameraBounce bounce = camera.GetComponent<CameraBounce>();
		Assert.False(bounce.doDelayBounce);
		Frames(1, "c");
		Frames(50);
		Frames(1, "r");
		Frames(1);
		Assert.True(bounce.doDelayBounce);
	}

	[Fact]
	public void SteeringByTheAverageAxisOrTheWorldAxes()
	{
		KeyboardRotationController steering = null;
		Build(0, 0, () => (steering = Scenes.Find<KeyboardRotationController>("PlayerSphere")).doMovementFromAverageAxis = true);
		Shield();
		Restart();
		Frames(1, "right");
		// With the average axis, one frame of right leaves the camera 18 degrees from the averaged
		// placeholder; with world axes, one frame of left turns the sphere 2.75 degrees about z.
		Assert.Equal(18, Angle(camera.rotation, steering.rotAvePlaceholder.transform.rotation), 0);
		Assert.True(player.transform.position.x > 0);
		steering.rotateRelativeToCamera = false;
		Quaternion before = sphere.rotation;
		Frames(1, "left");
		Assert.Equal(Quaternion.AngleAxis(2.75f, Vector3.forward).eulerAngles.z, (sphere.rotation * Quaternion.Inverse(before)).eulerAngles.z, 2);
	}

	[Fact]
	public void ADoubledRimPulsesWhileAliveAndRestsWhenDead()
	{
		Build();
		cubes.doGuaranteeEarly90 = false;
		cubes.cubePatternPick = 1;
		cubes.spawnNow = true;
		Frames(2);
		CubeControl_V2 cube = cubes.nextCubeScript;
		Assert.Same(cube.transform, cube.rimDoubled.transform.parent);
		// While alive, the doubled rim stays within 1 to 1.25 of its start scale and takes more
		// than ten different values in 20 frames; once dead it rests at its start scale with rim
		// alpha 0.275.
		float[] scales = Enumerable.Range(0, 20).Select(i => { Frames(1); return cube.rimDoubledTransform.localScale.x / cube.rimScaleStart.x; }).ToArray();
		Assert.All(scales, scale => Assert.InRange(scale, 1, 1.25f));
		Assert.True(scales.Distinct().Count() > 10);
		cube.dead = true;
		Frames(1);
		Assert.Equal(cube.rimScaleStart.x, cube.rimDoubledTransform.localScale.x);
		Assert.Equal(0.275f, cube.rimMaterial.color.a, 3);
	}

	[Fact]
	public void TheNewOuterSphereTakesItsOwnMaterialAndPulses()
	{
		OuterSphereCollisionControl outer = null;
		Build(0, 0, () => (outer = Scenes.Find<OuterSphereCollisionControl>("OuterSphere")).newBehavior = true);
		Shield();
		Restart();
		Until(() => outer.meshRenderer.enabled);
		Assert.Contains(outer.renderer.material, outer.sphereMaterials.Skip(1));
		Assert.InRange(outer.renderer.material.color.a, 0.025f, 0.275f);
	}
}
