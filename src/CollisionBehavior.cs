/*
 * Runs the death and restart cycle and the music for the player object. A trigger hit from a cube
 * tagged CubeFullTag marks that cube, freezes the other cubes, the player sphere, the camera
 * holder and the timer, and then sets dead. While dead, Update slows the music pitch until it
 * pauses and shows the start-screen text. Once TimeReadoutScript reports deadHandled, it also
 * accepts input for credits, highscore reset, quitting and restart. Restart destroys the unhit
 * cubes, revives the hit cubes and the other components, and resumes the music from a randomly
 * chosen start point that differs from the previous one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CollisionBehavior : MonoBehaviour {
	
	public Color colorNormal = Color.white;
	public Color colorHit = Color.red;
	
	
	internal bool dead;
		
	internal GameObject cameraHolder;
	internal RotateWithPlayerSphere cameraHolderScript;
	internal GameObject playerSphere;
	
	public Camera mainCamera;
	
	internal TimeReadoutScript timeReadoutScript;
	
	public GameObject cubeController;
	
	/// <summary>
	/// These are music start times in seconds. Index 0 is used at startup, and restarts pick a
	/// random index.
	/// </summary>
	public float[] audioSpotArray;
	internal int audioSpotArrayLength;
	internal int randomAudioSpotChoice;
	internal int prevAudioSpotChoice;
	
	public bool doAudioJumpForDead;
	
	public float volumeMultiplierUponDeath = 1;
	
	public int audioJumpArrayChoice;
	internal bool audioJumpHandled = true;
	
	internal float audioOrigVolume;
	
	public bool doSFXForFailure;
	public GameObject SFXForFailure;
	public GameObject SFXForReset;
	
	public bool doLoopFix;
	/// <summary>
	/// When the main track reaches this time, it is jumped back to 0.
	/// </summary>
	public float loopFixTime = 163.9f;
	
	public float DEBUG_timerStartValue;
	
	internal float otherScaleAtInitialHit = 1;
	
	// custom stuff
	public bool useStartScreen;
	public bool useStartScreenRed;
	public GameObject startScreenText;
	public GameObject personalBestText;
	internal TextMesh personalBestTextMesh;
	public bool usePercentComplete;
	public GameObject percentageText;
	internal TextMesh percentageTextMesh;
	internal bool percentPosHandled;
	public bool useNewBest;
	public GameObject newBestText;
	public bool useCredits;
	public GameObject creditsHolder;
	internal bool isInCredits;
	internal bool isSpinning;
	internal bool isMuted;
	
	public bool doUnderwaterWin;
	
	public GameObject underwaterMusic;
	
	
	public void Start() {
		if (useStartScreen) dead = true;
		
		// From http://answers.unity3d.com/questions/187600/c-how-do-i-find-the-length-of-an-array.html
		int totalItems = 0;
		foreach (float number in audioSpotArray) {
			totalItems++;
		}
		audioSpotArrayLength = totalItems;
		
		audio.time = audioSpotArray[0];
		
		if (useStartScreen == false) audio.Play();
		
		// Setting sharedMaterial changes the colour for every renderer that uses the same
		// material.
		if (useStartScreenRed) renderer.sharedMaterial.color = colorHit;
		else renderer.sharedMaterial.color = colorNormal;
		
		playerSphere = GameObject.Find ("PlayerSphere");
		
		cameraHolder = GameObject.Find ("Camera Holder");
		
		timeReadoutScript = GameObject.Find("TimeReadout").GetComponent (typeof(TimeReadoutScript)) as TimeReadoutScript;
		
		
		cameraHolderScript = cameraHolder.GetComponent (typeof(RotateWithPlayerSphere)) as RotateWithPlayerSphere;
		
		// The timer starts from this value, which is 0 unless it is set in the inspector.
		timeReadoutScript.timer = DEBUG_timerStartValue;
		
		
		if (useStartScreen) {
			var cubeArray = GameObject.FindGameObjectsWithTag ("CubeFullTag");
			foreach (GameObject cube in cubeArray) {
				(cube.GetComponent(typeof(CubeControl_V2)) as CubeControl_V2).dead = true;
			}
			(playerSphere.GetComponent(typeof(KeyboardRotationController)) as KeyboardRotationController).dead = true;
			cameraHolderScript.dead = true;
			mainCamera.camera.nearClipPlane = 0.1f;
			
			personalBestTextMesh = personalBestText.GetComponent (typeof(TextMesh)) as TextMesh;
            if (usePercentComplete) percentageTextMesh = percentageText.GetComponent (typeof(TextMesh)) as TextMesh;
			
			timeReadoutScript.dead = true;
			dead = true;
		}
		audioOrigVolume = audio.volume;
	}
		
	public void Update () {
		// Input is only read after the timer script has acknowledged the death, not on the same
		// frame as the hit.
		if (dead == true && timeReadoutScript.deadHandled == true) {
			if (useCredits && isSpinning == false && Input.GetKey("c")) {
				if (isInCredits == false) cameraHolderScript.target = creditsHolder;
				else cameraHolderScript.target = cameraHolderScript.playerSphere;
				
				// GetKey stays true while the key is held, so WaitForCreditSpin blocks a repeat
				// toggle for 0.75 s through isSpinning.
				StartCoroutine (WaitForCreditSpin());
			}
			
			if (isInCredits == true) {
				// Requiring a non-zero highscore makes a held "r" key reset only once, because the
				// highscore is 0 afterwards.
				if (Input.GetKey("r") && timeReadoutScript.highscore != 0) {
					PlayerPrefs.SetFloat ("highscore", 0);
					timeReadoutScript.highscore = 0;
					timeReadoutScript.isNewHighScore = false;
					personalBestTextMesh.text = "Personal Best: 0.00";
					PositionPercentText ();
					timeReadoutScript.gameObject.SendMessage ("FlashBackground", 5f);
					SFXForReset.audio.Play();
				}
				
				if (isSpinning == false && Input.GetKey(KeyCode.Escape)) {
					cameraHolderScript.target = cameraHolderScript.playerSphere;
					StartCoroutine (WaitForCreditSpin());				
				}
			}
			// StartCoroutine runs WaitForCreditSpin up to its first yield at once, so leaving the
			// credits with Escape sets isSpinning before this check and does not also quit.
			if (isInCredits == false && isSpinning == false && Input.GetKey(KeyCode.Escape)) Application.Quit();
			
			// With && binding tighter than ||, the RestartGame button works even while spinning,
			// but up+down together only works when isSpinning is false.
			if (Input.GetButtonDown("RestartGame") || Input.GetKey("up") && Input.GetKey("down") && isSpinning == false) {
				isInCredits = false;
				isSpinning = false;
				cameraHolderScript.target = cameraHolderScript.playerSphere;
				
				renderer.sharedMaterial.color = colorNormal;
				
				// Only the unhit cubes are destroyed; the cubes retagged HitCubeFull on collision
				// are revived below.
				var goItems = GameObject.FindGameObjectsWithTag ("CubeFullTag");
				foreach (GameObject go in goItems) {
					Destroy (go);
				}
				
				dead = false;
				audio.Pause();
				while(randomAudioSpotChoice == prevAudioSpotChoice && audioSpotArrayLength > 1) randomAudioSpotChoice = Random.Range(0, audioSpotArrayLength);
				audio.time = audioSpotArray[randomAudioSpotChoice];
				prevAudioSpotChoice = randomAudioSpotChoice;
				// Pitch and volume are restored because the dead branch below lowered the pitch
				// and scaled the volume.
				audio.pitch = 1;
				audio.volume = audioOrigVolume;
				audio.Play();
				
				if (doAudioJumpForDead) audioJumpHandled = false;
				
				(playerSphere.GetComponent(typeof(KeyboardRotationController)) as KeyboardRotationController).dead = false;
				(cameraHolder.GetComponent(typeof(RotateWithPlayerSphere)) as RotateWithPlayerSphere).dead = false;
				// This undoes the 0.1 near clip plane set on death.
				mainCamera.camera.nearClipPlane = 0.3f;
				
				(mainCamera.GetComponent(typeof(CameraBounce)) as CameraBounce).timeCounter = 0;
				timeReadoutScript.timer = DEBUG_timerStartValue;
				timeReadoutScript.dead = false;
				
				cubeController.SendMessage ("ResumeFromEndState");
				(cubeController.GetComponent(typeof(CubeControllerScript)) as CubeControllerScript).guaranteed90Fulfilled = false;
				
				var cubeArray1 = GameObject.FindGameObjectsWithTag ("HitCubeFull");
				foreach (GameObject cube in cubeArray1) {
					(cube.GetComponent(typeof(CubeControl_V2)) as CubeControl_V2).dead = false;
				}
				
				if (useStartScreen) startScreenText.SetActiveRecursively(false);
			}
		}
		
		
		
		
		
		// This block runs every frame while dead.
		if (dead == true) {
			if (useStartScreen) {
				startScreenText.transform.rotation = playerSphere.transform.rotation;
				startScreenText.SetActiveRecursively(true);
				personalBestTextMesh.text = "PERSONAL BEST: " + timeReadoutScript.highscore.ToString ("0.00");
				if (useNewBest) {
					if (timeReadoutScript.isNewHighScore)  newBestText.active = true;
					else newBestText.active = false;
				}
				if (usePercentComplete && timeReadoutScript.deadHandled == true && percentPosHandled == false) {
					PositionPercentText ();
					percentPosHandled = true;
				}
			}
			// This jumps once per death to the chosen spot; restart re-arms it when
			// doAudioJumpForDead is set.
			if (doAudioJumpForDead && audioJumpHandled == false) {
				audio.time = audioSpotArray[audioJumpArrayChoice];
				audioJumpHandled = true;
			}
			
			audio.volume = audioOrigVolume * volumeMultiplierUponDeath;
			// Pitch drops by 0.05 per frame at 60 fps, so from 1 it reaches 0 after about 20
			// frames, roughly a third of a second, and the track then pauses.
			if (audio.pitch > 0) audio.pitch = audio.pitch - 0.05f * Time.deltaTime * 60;
			if (audio.pitch <= 0) audio.Pause();
		}
		
		if (dead == false && doUnderwaterWin) {
			// During the empty goal, the underwater track starts at the main track's current time
			// and the main track is muted. When the empty goal ends, the underwater track pauses
			// and the main track is unmuted.
			if (timeReadoutScript.doingEmptyGoal) {
				if (underwaterMusic.audio.isPlaying == false) {
					underwaterMusic.audio.time = Mathf.Max(audio.time, 0);
					underwaterMusic.audio.Play();
					audio.mute = true;
				}
			} else {
				if (underwaterMusic.audio.isPlaying == true) {
					underwaterMusic.audio.Pause();
					audio.mute = false;
				}
			}
		}
		
		// This toggles the global listener volume, so it mutes every audio source and not just
		// this one.
		if (Input.GetButtonDown ("MuteMusic")) {
			if (isMuted == false) {
				isMuted = true;
				AudioListener.volume = 0;
			} else {
				isMuted = false;
				AudioListener.volume = 1;
			}
		}
		
		if (doLoopFix && audio.time >= loopFixTime) audio.time = 0;
	}
		
	public void OnTriggerEnter (Collider other) {
		// Only the parent's tag is checked, because the collider belongs to a child of the cube
		// object.
		if (other.gameObject.transform.parent.tag == "CubeFullTag") {
			
			renderer.sharedMaterial.color = colorHit;
			
			// Retagging keeps this cube out of the freeze loop below and the destroy loop on
			// restart, and a later hit on it no longer matches the check above.
			other.gameObject.transform.parent.tag = "HitCubeFull";
			(other.gameObject.transform.parent.GetComponent(typeof(CubeControl_V2)) as CubeControl_V2).dead = true;
			
			var cubeArray = GameObject.FindGameObjectsWithTag ("CubeFullTag");
			foreach (GameObject cube in cubeArray) {
				(cube.GetComponent(typeof(CubeControl_V2)) as CubeControl_V2).dead = true;
			}
			
			if (doSFXForFailure) SFXForFailure.audio.Play();
			
			(playerSphere.GetComponent(typeof(KeyboardRotationController)) as KeyboardRotationController).dead = true;
			(cameraHolder.GetComponent(typeof(RotateWithPlayerSphere)) as RotateWithPlayerSphere).dead = true;
			mainCamera.camera.nearClipPlane = 0.1f;
			
			timeReadoutScript.dead = true;
			
			// This blocks credits, quit and up+down restart for 0.25 s after the hit.
			StartCoroutine (WaitForDeadZoom());
			
			dead = true;
			
		}
	}
		
	/// <summary>
	/// This flips the credits state at once, then holds isSpinning true for 0.75 s while the camera
	/// turns to its new target.
	/// </summary>
	public IEnumerator WaitForCreditSpin() {
		if (isInCredits == false) isInCredits = true;
		else isInCredits = false;
		
		isSpinning = true;
		yield return new WaitForSeconds(0.75f);
		isSpinning = false;
	}
	
	public IEnumerator WaitForDeadZoom() {
		isSpinning = true;
		yield return new WaitForSeconds(0.25f);
		isSpinning = false;
	}
		
	public void PositionPercentText () {
		if (usePercentComplete) {
			// The percentage is measured against 60 seconds. For example, a highscore of 45 gives
			// Floor(45 / 60 * 100) = 75 and the text " (75% complete)", while 60 or more shows the
			// congratulations text.
			var percent = Mathf.Floor(timeReadoutScript.highscore / 60 * 100);
			if (percent < 100) {
				percentageTextMesh.text = " (" + percent.ToString("0") + "% complete)";
			} else {
				percentageTextMesh.text = " (100%! Congratulations!)";
			}
			// A temporary copy is placed at the origin only to read its rendered width, and then
			// destroyed.
			var pbTemp = Instantiate (personalBestText, Vector3.zero, Quaternion.identity) as GameObject;
			var pbWidth = (pbTemp.GetComponent (typeof(Renderer)) as Renderer).bounds.size.x;
			Destroy (pbTemp);
			
			// The percentage text is placed half the measured width to the right, less a small
			// fixed offset, and the new-best text is placed half the width to the left.
			var percentPos = pbWidth * 0.5f - 0.0072796f;
			var temp = percentageText.transform.localPosition;
			percentageText.transform.localPosition = new Vector3 (percentPos, temp.y, temp.z);

			if (useNewBest) {
				var newBestPos = -pbWidth * 0.5f;
				var temp2 = newBestText.transform.localPosition;
				newBestText.transform.localPosition = new Vector3 (newBestPos, temp2.y, temp2.z);
			}
		}
	}
}
