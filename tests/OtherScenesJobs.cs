/*
 * Tests for the hg and proto scenes, built without the main scene's Build: steering with a
 * following camera rig, the first cubes' open face and materials, colour handover to a V2 cube,
 * and the mirrored camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the hg and proto scenes.</summary>
public class OtherScenesJobs : MainScene
{
	[Fact]
	public void TurningMovesTheHolderAndTheRigFollows()
	{
		Scenes.BuildHg();
		HG_KeyboardControl steering = Scenes.Find<HG_KeyboardControl>("PlayerHolder");
		Transform holder = steering.transform, rig = GameObject.Find("CameraRig").transform, camera = GameObject.Find("Main Camera").transform;
		// After five frames of right the player sits 2.6 from the holder, the line ends on it, and
		// the rig is still catching up in height and yaw.
		Frames(5, "right");
		Assert.Equal(2.5f, holder.position.y, 3);
		Assert.Equal(2.6f, steering.radius, 3);
		Assert.Equal(steering.radius, (steering.childTransform.position - holder.position).magnitude, 3);
		Assert.Equal(360 - 102.6f, holder.eulerAngles.y, 0);
		Assert.Equal(steering.childTransform.position, steering.lineRenderer.GetPosition(1));
		Assert.InRange(rig.position.y, 2.6f, 2.99f);
		Assert.InRange(rig.eulerAngles.y, 270, 359);
		Assert.True(camera.localPosition.z > -6);
		Frames(30, "left");
		Assert.InRange(camera.localEulerAngles.z, 350, 358);
		// After 120 idle frames the rig has reached the holder's height.
		Frames(120);
		Assert.Equal(holder.position.y, rig.position.y, 1);
	}

	[Fact]
	public void TheFirstCubesOpenAFaceAndAlternateMaterials()
	{
		Scenes.BuildProto();
		Frames(1);
		CubeControl cube = Scenes.Find<CubeControl>("ProtoCube");
		// Exactly one of the cube's six faces is hidden: the open one.
		Assert.Single(Enumerable.Range(0, 6).Where(i => !cube.transform.GetChild(i).gameObject.active));
		Assert.False(cube.openSide.active);
		Assert.Equal(0.995f, cube.transform.localScale.x, 4);
		Assert.Equal(cube.material1, cube.transform.GetChild(0).renderer.material);
		int frames = 0;
		// The first clone appears after exactly 100 frames and uses the second material.
		for (; GameObject.Find("ProtoCube(Clone)") == null; frames++) Frames(1);
		Assert.Equal(100, frames);
		Frames(1);
		Assert.Equal(cube.material2, GameObject.Find("ProtoCube(Clone)").transform.GetChild(0).renderer.material);
	}

	[Fact]
	public void TheCubeBeforeDeltaTimeHandsItsColourToA_V2Cube()
	{
		Scenes.BuildProto();
		Frames(1);
		CubeControl_V2_BEFORE_DELTATIME old = Scenes.Find<CubeControl_V2_BEFORE_DELTATIME>("ProtoCubeBeforeDeltaTime");
		// The rim alpha ping-pongs between 0 and 0.25 over time.
		Assert.Equal(Mathf.PingPong(Time.time, 0.25f), old.rimMaterial.color.a);
		while (GameObject.Find("ProtoPatternV2(Clone)") == null) Frames(1);
		Assert.True(old.transform.localScale.x < 0.6f);
		Frames(1);
		CubeControl_V2 copy = Scenes.Find<CubeControl_V2>("ProtoPatternV2(Clone)");
		// The old cube uses side material 1, and the V2 copy takes the next pick, 2.
		Assert.Equal(2, copy.colorPick);
		Assert.Equal(copy.cubeControllerScript.sideMaterials[2], copy.CubeSides[0].renderer.material);
		Assert.Equal(copy.cubeControllerScript.sideMaterials[1], old.CubeSides[0].renderer.material);
	}

	[Fact]
	public void TheCameraLooksAtTheOriginMirroredWithADriftingBackground()
	{
		Scenes.BuildProto();
		Frames(1);
		Camera camera = Scenes.Find<Camera>("Main Camera");
		// Forward plus the normalized position is zero when the camera looks straight at the
		// origin; an m00 of -1 mirrors the picture left to right.
		Assert.Equal(0, (camera.transform.forward + camera.transform.position.normalized).magnitude, 4);
		Assert.Equal(-1, camera.projectionMatrix.m00);
		Transform mouse = GameObject.Find("MouseObject").transform;
		Engine.Step(new string[0], 2, 1);
		Assert.Equal(0, (Quaternion.Euler(500 / 60f, 0, -1000 / 60f).eulerAngles - mouse.eulerAngles).magnitude, 3);
		for (int i = 0; i < 1000 && camera.backgroundColor.Equals(Color.black); i++) Frames(1);
		Assert.NotEqual(Color.black, camera.backgroundColor);
	}
}
