/*
 * Assembles one of three test scenes (main, hg, proto) entirely in code and hands back a function
 * that reports that scene's live state as one line of text. Build picks the builder and its
 * matching status function. Each builder starts with Engine.Reset, then creates objects through
 * Make and the helpers layered on it (Text, Sound, Box, Cube, Pattern, Controller), and wires game
 * scripts together by assigning their public fields. The status functions read the built objects
 * back by name or tag, so they must run after the matching Build and while those objects are
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scenes in code, as the engine would load them, and tells what each shows.
/// Cube patterns and other prefabs are built in the scene and then taken out of it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Only the three exact names in the switch are accepted; any other string, including null or a
	/// different letter case, falls through to the ArgumentException. The returned delegate is not
	/// called here, so the caller decides when to sample the state.
	/// </summary>
	public static Func<string> Build(string scene, float timerStart)
	{
		switch (scene)
		{
			case "main": BuildMain(timerStart); return MainStatus;
			case "hg": BuildHg(); return HgStatus;
			case "proto": BuildProto(); return ProtoStatus;
		}
		throw new ArgumentException("no scene " + scene + "; the scenes are main, hg and proto");
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so a missing or inactive name gives null and the
	/// chained GetComponent throws NullReferenceException; an object without a T gives null
	/// instead.
	/// </summary>
	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The parent is attached before localPosition is set, because assigning transform.parent keeps
	/// the world pose; set in this order, the position is relative to the parent, e.g. (0, 0.3, 0)
	/// under an unrotated, unscaled parent at (0, 3, 0) lands at world (0, 3.3, 0).
	/// </summary>
	static GameObject Make(string name, GameObject parent, Vector3 localPosition, string tag = "Untagged")
	{
		GameObject made = new GameObject(name) { tag = tag };
		if (parent != null) made.transform.parent = parent.transform;
		made.transform.localPosition = localPosition;
		return made;
	}

	static GameObject Text(string name, GameObject parent, string text)
	{
		GameObject made = Make(name, parent, Vector3.zero);
		made.AddComponent<TextMesh>().text = text;
		made.AddComponent<MeshRenderer>();
		return made;
	}

	static GameObject Sound(string name)
	{
		GameObject made = Make(name, null, Vector3.zero);
		made.AddComponent<AudioSource>();
		return made;
	}

	static Material Paint(string name, float r, float g, float b, float a = 1)
	{
		return new Material { name = name, color = new Color(r, g, b, a) };
	}

	/// <summary>
	/// Colour i is full shade on one channel and 30% shade on the other two: index 0 leans red, 1
	/// green, and every index from 2 up blue. For example Palette("DarkerRim", 0.5f, 0.5f, 3) gives
	/// DarkerRim0 = (0.5, 0.15, 0.15, 0.5), DarkerRim1 = (0.15, 0.5, 0.15, 0.5), DarkerRim2 =
	/// (0.15, 0.15, 0.5, 0.5); with count 4, index 3 repeats index 2's colour under its own name.
	/// </summary>
	static Material[] Palette(string name, float shade, float alpha, int count)
	{
		return Enumerable.Range(0, count).Select(i => Paint(name + i, shade * (i == 0 ? 1 : 0.3f), shade * (i == 1 ? 1 : 0.3f), shade * (i >= 2 ? 1 : 0.3f), alpha)).ToArray();
	}

	/// <summary>
	/// Faces are indexed 0 to 5 as +x, -x, +y, -y, +z, -z. Cube's openFaces numbers and
	/// BuildProto's face names rely on this order.
	/// </summary>
	static readonly Vector3[] normals = { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up, Vector3.forward, -Vector3.forward };
	/// <summary>
	/// Each entry turns a rim's local up onto the normal with the same index: entry 0 rotates (0,
	/// 1, 0) by -90° about z to (1, 0, 0), entry 3 flips it about x to (0, -1, 0), and entry 4
	/// turns it 90° about x to (0, 0, 1).
	/// </summary>
	static readonly Vector3[] rimTurns = { new Vector3(0, 0, -90), new Vector3(0, 0, 90), Vector3.zero, new Vector3(180, 0, 0), new Vector3(90, 0, 0), new Vector3(-90, 0, 0) };

	/// <summary>
	/// Turns a normal into an axis mask, so Vector3.one minus 0.98 times the mask thins a plate
	/// along that axis only.
	/// </summary>
	static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

	/// <summary>
	/// Unlike Make, every Box gets a BoxCollider, so sides, rim bars and edges can all collide; Box
	/// adds no renderer.
	/// </summary>
	static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 scale, string tag = "Untagged")
	{
		GameObject box = Make(name, parent, position, tag);
		box.transform.localScale = scale;
		box.AddComponent<BoxCollider>();
		return box;
	}

	/// <summary>
	/// A hollow cube of side 1: thin sides on the closed faces, each open face framed by a rim of
	/// four bars (the rim's local Y is the face's normal), twelve edges, and a line to the origin.
	/// </summary>
	static GameObject Cube(string name, int[] openFaces, out GameObject[] sides, out GameObject[] rims)
	{
		GameObject root = Make(name, null, Vector3.zero, "CubeFullTag");
		root.AddComponent<MeshRenderer>().material = Paint(name + "Body", 1, 1, 1);
		List<GameObject> sideList = new List<GameObject>(), rimList = new List<GameObject>();
		for (int face = 0; face < 6; face++)
		{
			// Only faces 0 to 5 are visited, so a number outside that range in openFaces is
			// ignored and a duplicate changes nothing.
			if (!openFaces.Contains(face))
			{
				// A closed face becomes a plate one unit square and 0.02 thick: for face 2 (+y) it
				// sits at (0, 0.5, 0) with scale (1, 0.02, 1).
				GameObject side = Box("Side" + face, root, normals[face] * 0.5f, Vector3.one - Abs(normals[face]) * 0.98f);
				side.AddComponent<MeshRenderer>();
				sideList.Add(side);
				continue;
			}
			GameObject rim = Make("Rim" + face, root, normals[face] * 0.5f, "CubeRimTag");
			rim.transform.localEulerAngles = rimTurns[face];
			rim.AddComponent<MeshRenderer>();
			for (int bar = 0; bar < 4; bar++)
			{
				Vector3 across = bar < 2 ? Vector3.right : Vector3.forward;
				// Bars 0 and 1 lie at x = ±0.5 and bars 2 and 3 at z = ±0.5 in the rim's frame.
				// For bar 0 the scale is (0.04, 0.04, 0.04) + (0, 0.96, 0.96) - (0, 0.96, 0) =
				// (0.04, 0.04, 1), a unit-long bar along z; for bar 2 it is (1, 0.04, 0.04) along
				// x. Together the four bars frame a square across the rim's Y.
				Box("Bar" + bar, rim, across * (bar % 2 == 0 ? 0.5f : -0.5f), Vector3.one * 0.04f + (Vector3.one - across) * 0.96f - Vector3.up * 0.96f, "CubeRimTag");
			}
			rimList.Add(rim);
		}
		for (int axis = 0; axis < 3; axis++)
		{
			for (int corner = 0; corner < 4; corner++)
			{
				float a = corner % 2 == 0 ? 0.5f : -0.5f, b = corner < 2 ? 0.5f : -0.5f;
				// along is +x, +y or +z from normals, and the other two coordinates take every
				// ±0.5 pair, e.g. axis 0, corner 3 gives Edge03 at (0, -0.5, -0.5) with scale (1,
				// 0.02, 0.02).
				Vector3 along = normals[axis * 2], position = axis == 0 ? new Vector3(0, a, b) : axis == 1 ? new Vector3(a, 0, b) : new Vector3(a, b, 0);
				Box("Edge" + axis + corner, root, position, Vector3.one * 0.02f + along * 0.98f, "CubeEdgeTag");
			}
		}
		// The LineForDistance object sits on the corner at (0.5, 0.5, 0.5) of the cube.
		Make("Line", root, new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<LineForDistance>();
		// sides holds only the closed faces and rims only the open ones, each in ascending face
		// order, so rims[1] is the second open face.
		sides = sideList.ToArray();
		rims = rimList.ToArray();
		return root;
	}

	// A cube pattern for CubeControllerScript: a prefab carrying CubeControl_V2.
	static GameObject Pattern(string name, int[] openFaces, bool doPulseRimScale)
	{
		GameObject root = Cube(name, openFaces, out GameObject[] sides, out GameObject[] rims);
		CubeControl_V2 cube = root.AddComponent<CubeControl_V2>();
		cube.CubeSides = sides;
		cube.CubeRims = rims;
		cube.doPulseRimScale = doPulseRimScale;
		// Only a pattern with at least two open faces gets a RimPulseScale, on its second rim:
		// face 3's rim in a {0, 3} pattern and face 5's in a {4, 5} pattern; a single open face
		// gets none.
		if (rims.Length > 1) rims[1].AddComponent<RimPulseScale>();
		Engine.TakeOutOfScene(root);
		return root;
	}

	/// <summary>
	/// All three palettes use the same count, so index i is the same hue in each: sides are opaque
	/// at full shade, rims have alpha 0.5, and darker rims have half shade and alpha 0.5.
	/// </summary>
	static CubeControllerScript Controller(string name, int colours)
	{
		CubeControllerScript cubes = Make(name, null, Vector3.zero).AddComponent<CubeControllerScript>();
		cubes.sideMaterials = Palette("Side", 1, 1, colours);
		cubes.rimMaterials = Palette("Rim", 1, 0.5f, colours);
		cubes.darkerRimMaterials = Palette("DarkerRim", 0.5f, 0.5f, colours);
		return cubes;
	}

	/// <summary>The game: the player on a sphere at the origin, the camera above, cubes closing in.</summary>
	public static void BuildMain(float timerStart)
	{
		Engine.Reset();
		Make("FrameRate", null, Vector3.zero).AddComponent<LimitFrameRate>().garbageCollectEachSecond = true;
		GameObject guides = Make("EditorGuides", null, Vector3.zero);
		guides.AddComponent<DeactivateChildArray>().deactivateThese = new[] { Make("Guide", guides, Vector3.zero) };
		Make("Backdrop", null, Vector3.zero).AddComponent<AutoRotate>();

		CubeControllerScript cubes = Controller("CubeController", 3);
		// PatternOneOpen is open at +y, PatternTwoOpen at +x and -y, and PatternOppositeOpen at +z
		// and -z. Only PatternTwoOpen has doPulseRimScale set.
		cubes.cubePatterns = new[] { Pattern("PatternOneOpen", new[] { 2 }, false), Pattern("PatternTwoOpen", new[] { 0, 3 }, true), Pattern("PatternOppositeOpen", new[] { 4, 5 }, false) };
		cubes.useHighScoreTextNotifier = true;
		cubes.doBlink45s = true;

		GameObject readout = Text("TimeReadout", null, "");
		TimeReadoutScript time = readout.AddComponent<TimeReadoutScript>();
		time.doEmptyGoal = true;
		time.doScoreSFX = true;
		time.scoreSFX = Sound("ScoreSFX");
		cubes.timeReadout = readout;

		GameObject holder = Make("Camera Holder", null, Vector3.zero);
		GameObject mainCamera = Make("Main Camera", holder, new Vector3(0, 2.515155f, 0), "MainCamera");
		// Euler x = 90 turns the camera's forward from +z to -y, so it looks straight down at the
		// sphere at the origin. It rotates with Camera Holder, which is given to
		// RotateWithPlayerSphere below.
		mainCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
		Camera camera = mainCamera.AddComponent<Camera>();
		CameraBounce bounce = mainCamera.AddComponent<CameraBounce>();
		bounce.doDelayBounce = true;
		bounce.doShakeBefore60 = true;
		bounce.doPost60Adjust = true;

		GameObject sphere = Make("PlayerSphere", null, Vector3.zero);
		KeyboardRotationController steering = sphere.AddComponent<KeyboardRotationController>();
		steering.rotateRelativeToCamera = true;
		steering.cameraObject = mainCamera;
		steering.rotAvePlaceholder = Make("RotAvePlaceholder", null, Vector3.zero);
		holder.AddComponent<RotateWithPlayerSphere>().playerSphere = sphere;

		// The cylinder and the push-back collider share local (0, 0.3, 0) on the sphere, so both
		// turn with it. Because the push-back radius of 0.08 exceeds the cylinder's 0.05 around
		// the same centre, the larger collider meets any surface before the cylinder's does.
		GameObject cylinder = Make("PlayerCylinder", sphere, new Vector3(0, 0.3f, 0));
		cylinder.AddComponent<MeshRenderer>().material = Paint("Player", 1, 1, 1);
		cylinder.AddComponent<AudioSource>();
		cylinder.AddComponent<SphereCollider>().radius = 0.05f;
		GameObject pushBack = Make("PlayerCollider", sphere, new Vector3(0, 0.3f, 0));
		pushBack.AddComponent<SphereCollider>().radius = 0.08f;
		SideCollisionBehavior side = pushBack.AddComponent<SideCollisionBehavior>();
		side.playerCylinder = cylinder;
		side.playerSphere = sphere;

		GameObject title = Text("StartScreenText", null, "SPACE TO PLAY");
		// PersonalBestText, PercentageText and NewBestText are children of the title, so they are
		// hidden whenever the title is; MainStatus reads them only while the title is active in
		// the hierarchy.
		GameObject best = Text("PersonalBestText", title, "");
		best.transform.localScale = new Vector3(2.4f, 0.2f, 1);
		GameObject credits = Make("CreditsHolder", null, Vector3.zero);
		// The half turn about x makes the credits' local up and forward point along -y and -z.
		credits.transform.localEulerAngles = new Vector3(180, 0, 0);
		Text("CreditsText", credits, "CREDITS\nR: RESET BEST\nESCAPE: BACK");

		CollisionBehavior player = cylinder.AddComponent<CollisionBehavior>();
		player.mainCamera = camera;
		player.cubeController = cubes.gameObject;
		player.audioSpotArray = new float[] { 0, 40, 80, 120 };
		player.doAudioJumpForDead = true;
		player.audioJumpArrayChoice = 3;
		player.volumeMultiplierUponDeath = 0.5f;
		player.doSFXForFailure = true;
		player.SFXForFailure = Sound("FailureSFX");
		player.SFXForReset = Sound("ResetSFX");
		player.doLoopFix = true;
		// timerStart goes straight from Build into this field; nothing else in this scene reads
		// it.
		player.DEBUG_timerStartValue = timerStart;
		player.useStartScreen = true;
		player.startScreenText = title;
		player.personalBestText = best;
		player.usePercentComplete = true;
		player.percentageText = Text("PercentageText", title, "");
		player.useNewBest = true;
		player.newBestText = Text("NewBestText", title, "NEW BEST!");
		player.useCredits = true;
		player.creditsHolder = credits;
		player.doUnderwaterWin = true;
		player.underwaterMusic = Sound("UnderwaterMusic");

		GameObject floating = Text("FloatingTimeReadout", null, "");
		floating.AddComponent<FloatingTimeReadout>();
		// The floating readout tracks the cylinder's transform, not the sphere's, so it follows
		// the player's offset position.
		floating.AddComponent<FollowTransform>().targetTransform = cylinder.transform;
		Text("FloatingTimeReadoutClone", floating, "").AddComponent<FloatingTimeReadoutClone>();
		Text("HighscoreNotification", null, "").AddComponent<HighScoreNotification>().ignoreAll = false;
		Text("LevelNotification", null, "LEVEL UP").AddComponent<LevelNotification>();

		GameObject outer = Make("OuterSphere", Make("OuterSphereHolder", null, Vector3.zero), Vector3.zero);
		outer.AddComponent<MeshRenderer>();
		outer.AddComponent<SphereCollider>().radius = 0.5f;
		// There are four sphere colours at alpha 0.25, and indexes 2 and 3 share the colour (0.3,
		// 0.3, 1).
		outer.AddComponent<OuterSphereCollisionControl>().sphereMaterials = Palette("Sphere", 1, 0.25f, 4);
	}

	static string MainStatus()
	{
		// BuildMain never assigns timeReadoutScript, personalBestTextMesh, percentageTextMesh,
		// cameraHolder or playerSphere, so this report works only once CollisionBehavior has
		// filled them. PlayerCylinder, FloatingTimeReadoutClone, HighscoreNotification,
		// LevelNotification and OuterSphere must also be active, or Find throws.
		CollisionBehavior player = Find<CollisionBehavior>("PlayerCylinder");
		TimeReadoutScript time = player.timeReadoutScript;
		// Only active CubeFullTag objects are counted. The appended @scale is the x scale of the
		// last object in the returned array and is left off when the array is empty.
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("CubeFullTag");
		Transform camera = player.mainCamera.transform;
		AudioSource music = player.audio;
		string title = player.startScreenText.activeInHierarchy
			? "'" + player.personalBestTextMesh.text + "' '" + player.percentageTextMesh.text + "'" + (player.newBestText.active ? " NEW BEST" : "")
			: "hidden";
		// The clone's newlines are replaced with spaces so the whole report stays on one line;
		// numbers are rounded to two decimals.
		return "t=" + time.textMesh.text + " float='" + Find<TextMesh>("FloatingTimeReadoutClone").text.Replace("\n", " ") + "'"
			+ " dead=" + player.dead + " best=" + time.highscore.ToString("0.00")
			+ " cubes=" + cubes.Length + (cubes.Length > 0 ? "@" + cubes.Last().transform.localScale.x.ToString("0.00") : "")
			+ " sphere=" + player.playerSphere.transform.eulerAngles + " holder=" + player.cameraHolder.transform.eulerAngles
			+ " camY=" + camera.localPosition.y.ToString("0.00") + " bg=" + player.mainCamera.backgroundColor
			+ " music=" + music.time.ToString("0.00") + "/" + music.pitch.ToString("0.00") + (music.isPlaying ? "/playing" : "/paused") + (music.mute ? "/mute" : "")
			+ (player.underwaterMusic.audio.isPlaying ? " underwater" : "") + " volume=" + AudioListener.volume
			+ " title=" + title + " notes=" + Find<Transform>("HighscoreNotification").localPosition.y.ToString("0.00") + "/" + Find<Transform>("LevelNotification").localPosition.y.ToString("0.00")
			+ " outer=" + (Find<MeshRenderer>("OuterSphere").enabled ? "shown" : "hidden") + (player.isInCredits ? " credits" : "");
	}

	/// <summary>Steering a player around a vertical axis while the camera rig follows.</summary>
	public static void BuildHg()
	{
		Engine.Reset();
		// The holder is at y = 3 and the player is 3 units out along its local z, so the player
		// starts at world (0, 3, 3) and HgStatus's player distance starts at 3.00.
		GameObject holder = Make("PlayerHolder", null, new Vector3(0, 3, 0));
		holder.AddComponent<LineRenderer>();
		HG_KeyboardControl steering = holder.AddComponent<HG_KeyboardControl>();
		steering.playerObject = Make("Player", holder, new Vector3(0, 0, 3));
		GameObject rig = Make("CameraRig", null, new Vector3(0, 3, 0));
		GameObject camera = Make("Main Camera", rig, new Vector3(0, 1, -6), "MainCamera");
		// The rig sits at the holder's height. The camera is 1 above and 6 behind the rig, pitched
		// 10° and rolled 10°.
		camera.transform.localEulerAngles = new Vector3(10, 0, 10);
		camera.AddComponent<Camera>();
		HG_CamFollow follow = rig.AddComponent<HG_CamFollow>();
		follow.playerHolder = holder;
		// The holder serves as playerHolder, camRotationMarker and playerObjectHolder at once.
		follow.camRotationMarker = holder;
		follow.playerObjectHolder = holder;
		follow.mainCam = camera;
		follow.doRotate = true;
		follow.doTilt = true;
	}

	static string HgStatus()
	{
		// childTransform and lineRenderer are not set in BuildHg, so this report relies on
		// HG_KeyboardControl to fill them. PlayerHolder, CameraRig and Main Camera must be active
		// for the Find calls to succeed.
		HG_KeyboardControl steering = Find<HG_KeyboardControl>("PlayerHolder");
		Transform holder = steering.transform, rig = GameObject.Find("CameraRig").transform, camera = GameObject.Find("Main Camera").transform;
		return "holder y=" + holder.position.y.ToString("0.00") + " turn=" + holder.eulerAngles.y.ToString("0.0") + " radius=" + steering.radius.ToString("0.00")
			+ " player=" + (steering.childTransform.position - holder.position).magnitude.ToString("0.00")
			+ " rig turn=" + rig.eulerAngles.y.ToString("0.0") + " y=" + rig.position.y.ToString("0.00")
			+ " camera z=" + camera.localPosition.z.ToString("0.00") + " tilt=" + camera.localEulerAngles.z.ToString("0.0")
			+ " line=" + steering.lineRenderer.GetPosition(0) + "->" + steering.lineRenderer.GetPosition(1);
	}

	/// <summary>The earlier cubes, the camera extras and the mouse-driven object.</summary>
	public static void BuildProto()
	{
		Engine.Reset();
		GameObject camera = Make("Main Camera", null, new Vector3(0, 1, -3), "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraControl_LookAt>();
		camera.AddComponent<BackgroundColorShift>();
		camera.AddComponent<FPCameraFlip>();

		GameObject first = Make("ProtoCube", null, Vector3.zero);
		string[] faces = { "CubeXplus", "CubeXminus", "CubeYplus", "CubeYminus", "CubeZplus", "CubeZminus" };
		for (int face = 0; face < 6; face++)
		{
			// The sides are made with Make, not Box, so unlike Cube's sides they get no collider.
			// They are added in normals order, so CubeXplus is GetChild(0), which ProtoStatus
			// reads.
			GameObject side = Make(faces[face], first, normals[face] * 0.5f);
			side.transform.localScale = Vector3.one - Abs(normals[face]) * 0.98f;
			side.AddComponent<MeshRenderer>();
		}
		CubeControl cube = first.AddComponent<CubeControl>();
		// The cube's prefab field points at the cube itself.
		cube.prefab = first;
		cube.material1 = Paint("Material1", 1, 0.5f, 0);
		cube.material2 = Paint("Material2", 0, 0.5f, 1);

		// Four colours are needed so that indexes 1 to 3 below exist; index 3 repeats index 2's
		// colour as a separate material.
		CubeControllerScript holder = Controller("ProtoCubeController", 4);
		// The controller is deactivated at once, so GameObject.Find and tag searches skip it, yet
		// its materials stay usable below.
		holder.gameObject.active = false;
		GameObject next = Pattern("ProtoPatternV2", new[] { 2 }, false);
		next.GetComponent<CubeControl_V2>().cubeController = holder.gameObject;
		// A second hollow cube, open at +y, is built in the scene and left there. It is wired by
		// hand instead of through Pattern, and its prefab is the ProtoPatternV2 pattern.
		GameObject old = Cube("ProtoCubeBeforeDeltaTime", new[] { 2 }, out GameObject[] sides, out GameObject[] rims);
		CubeControl_V2_BEFORE_DELTATIME oldCube = old.AddComponent<CubeControl_V2_BEFORE_DELTATIME>();
		oldCube.prefab = next;
		oldCube.CubeSides = sides;
		oldCube.CubeRims = rims;
		oldCube.material1 = holder.sideMaterials[1];
		oldCube.material2 = holder.sideMaterials[2];
		oldCube.material3 = holder.sideMaterials[3];
		oldCube.rimMaterial1 = holder.rimMaterials[1];
		oldCube.rimMaterial2 = holder.rimMaterials[2];
		oldCube.rimMaterial3 = holder.rimMaterials[3];

		Make("MouseObject", null, Vector3.zero).AddComponent<MouseRotationController>();
	}

	static string ProtoStatus()
	{
		Camera camera = Find<Camera>("Main Camera");
		// CubeControl is looked for among all active Untagged objects, which finds ProtoCube
		// because Make left it untagged. For each, the report gives its x scale, the name of
		// openSide (not set in BuildProto) and the material name of its first child.
		string cubes = string.Join(" ", GameObject.FindGameObjectsWithTag("Untagged").Select(o => o.GetComponent<CubeControl>()).Where(c => c != null)
			.Select(c => c.transform.localScale.x.ToString("0.00") + "/" + c.openSide.name + "/" + c.transform.GetChild(0).renderer.material.name));
		// ProtoCubeBeforeDeltaTime also carries CubeFullTag but has no CubeControl_V2, so the null
		// filter drops it; when nothing is left, "none" is reported.
		string copies = string.Join(" ", GameObject.FindGameObjectsWithTag("CubeFullTag").Select(o => o.GetComponent<CubeControl_V2>()).Where(c => c != null)
			.Select(c => "colour " + c.colorPick + " alpha " + c.rimMaterial.color.a.ToString("0.00")));
		// Find gives null once this object is gone or inactive, which is reported as "gone" rather
		// than dereferenced.
		GameObject old = GameObject.Find("ProtoCubeBeforeDeltaTime");
		return "cubes=" + cubes + " old=" + (old == null ? "gone" : old.transform.localScale.x.ToString("0.00")) + " v2=" + (copies.Length > 0 ? copies : "none")
			+ " bg=" + camera.backgroundColor + " projection=" + camera.projectionMatrix.m00 + " mouse=" + GameObject.Find("MouseObject").transform.eulerAngles;
	}
}
