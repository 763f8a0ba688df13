/*
 * Counts survival time in a TextMesh and checks it against a best time stored in PlayerPrefs. It
 * flashes the main camera's background on a new best and at the 60-second goal. While not dead,
 * Update advances the timer unless the empty-goal pause is running, and it starts each coroutine
 * once per event. When dead is set, Update saves a higher time once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeReadoutScript : MonoBehaviour {

	public float timer;
	
	internal bool dead = false;
	internal bool deadHandled = false;
	
	internal TextMesh textMesh;

	internal float highscore;
	internal bool isNewHighScore = false;

	internal Camera cam;

	public float flashDuration = 0.5f;
	internal float flashTimer = 0.5f;

	public Color flashColor = Color.white;

	internal bool goalHandled;
	// goal
	public int flashNumberGoal = 5;
	public bool doFlashGoalForever = false;
	public float flashDurationGoal = 0.25f;
	public Color flashColorGoal = Color.white;
	internal int flashCountGoal;
	internal float flashTimerGoal = 0.25f;

	//empty goal"
	public bool doEmptyGoal = false;
	public float emptyGoalDuration = 5.0f;
	internal GameObject cubeController;
	internal bool doingEmptyGoal = false;


	

	public bool doScoreSFX = false;
	public GameObject scoreSFX;
	


	// Use this for initialization
	public virtual void Start () {

		cam = (Camera)GameObject.Find ("Main Camera").GetComponent(typeof(Camera));
	
		textMesh = (TextMesh)GetComponent (typeof(TextMesh));

		// Defaults to 0 when nothing is saved, which the 0.1 check treats as no record.
		highscore = PlayerPrefs.GetFloat ("highscore", 0);

		if (doEmptyGoal) {
			cubeController = GameObject.Find ("CubeController");
		}
		

	}
	
	// Update is called once per frame
	public virtual void Update () {


		if (!dead) {
			if (!doingEmptyGoal) {
				timer += Time.deltaTime;
			}

			// A best under 0.1 counts as no record, so a first run gets no new-best flash.
			if (!isNewHighScore && highscore >= 0.1f) {
				// The 0.01 margin means the best must be beaten by a hundredth: a best of 12.34
				// flashes at 12.35.
				if (timer >= (highscore + 0.01f)) {

					if (doScoreSFX) {
						scoreSFX.audio.Play ();
					}

					StartCoroutine (FlashBackground (flashDuration));
					isNewHighScore = true;
				}

			}

			if (!goalHandled) {
				if (timer >= 60) {
					// The clamp holds only for this frame. Later frames keep adding unless the
					// empty goal is running.
					timer = 60f;

					StartCoroutine (FlashBackgroundGoal ());

					if (doEmptyGoal) {
						StartCoroutine (EmptyGoal ());
					}
					goalHandled = true;
				}
			}
		}

		if (dead && !deadHandled) {

			// Uses the same 0.01 margin as the check made during the run.
			if (timer >= (highscore + 0.01f)) {
				isNewHighScore = true;
				highscore = timer;
				PlayerPrefs.SetFloat ("highscore", highscore);
			}

			goalHandled = false; // nevermind, would make sure that if the player paused and clicked restart, it would accidentally call up the goal again.
			deadHandled = true;
		}

	
		textMesh.text = timer.ToString ("0.00"); // up to hundredths of a second
	}

	public virtual IEnumerator FlashBackground (float duration) {

		cam.backgroundColor = flashColor;
		flashTimer = duration;
		while (flashTimer > 0) {
			// Lerps from the current color rather than the flash color, so the fade compounds and
			// speeds up.
			cam.backgroundColor = Color.Lerp (cam.backgroundColor, Color.black, (duration - flashTimer) / duration);
			yield return null;
			flashTimer -= Time.deltaTime;
		} 
		cam.backgroundColor = Color.black;
	}

	public virtual IEnumerator FlashBackgroundGoal () {

		flashCountGoal = flashNumberGoal;


		while (flashCountGoal > 0) {
			flashTimerGoal = flashDurationGoal;
			cam.backgroundColor = flashColorGoal;

			// Each flash fades only for the first 23% of its duration, about 0.058 s of 0.25 s,
			// then waits one more frame before the next flash.
			while (flashTimerGoal > (flashDurationGoal * 0.77f)) {
				cam.backgroundColor = Color.Lerp (cam.backgroundColor, Color.black, (flashDurationGoal - flashTimerGoal) / flashDurationGoal);
				yield return null;
				flashTimerGoal -= Time.deltaTime;
			} 
			yield return null;

			flashCountGoal --;
			// Putting the count back keeps the flashing going until dead is set.
			if (doFlashGoalForever && !dead) {
				flashCountGoal ++;
			}
		}

	}

	public virtual IEnumerator EmptyGoal () {

		// destroy all the cubes outright for an immediate fun visual before the players be lost.
		doingEmptyGoal = true;
		GameObject[] cubes;
		cubes = GameObject.FindGameObjectsWithTag ("CubeFullTag");
		foreach (GameObject cube in cubes) {
			Destroy (cube);
		}
		yield return null;
		GameObject[] cubes2;
		// The second pass one frame later picks up any tagged cube that appeared after the first
		// pass.
		cubes2 = GameObject.FindGameObjectsWithTag ("CubeFullTag");
		foreach (GameObject cube in cubes2) {
			Destroy (cube);
		}

		yield return new WaitForSeconds (emptyGoalDuration);

		if (!dead) { // not sure this is necessary but why not!
			// Relies on Start having looked up CubeController, which only happens when doEmptyGoal
			// is set.
			cubeController.SendMessage ("ResumeFromEmptyGoal");
		}

		// Clearing this lets Update resume adding time.
		doingEmptyGoal = false;
	}
}
