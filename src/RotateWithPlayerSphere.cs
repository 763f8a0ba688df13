/*
 * Eases this object's rotation toward the player sphere's rotation each frame. Start reads the
 * frame-rate setting from the object named CubeController and caches its own transform and the
 * sphere's keyboard controller. Update then slerps by a fraction chosen by the dead flag and
 * noDeltaTimeForSlerp.
 */
using UnityEngine;

[System.Serializable]
public class RotateWithPlayerSphere : MonoBehaviour {

	public GameObject playerSphere;

	internal GameObject target;

	public float rotateWithPlayerSmoothValue = 2.5f;

	internal GameObject cubeController;
	internal CubeControllerScript cubeControllerScript;
	internal int presumptiveFrameRate = 60;

	internal bool dead = false;

	public bool noDeltaTimeForSlerp;

	// Use this for initialization
	public virtual void Start () {

		cubeController = GameObject.Find ("CubeController");
		cubeControllerScript = (CubeControllerScript)cubeController.GetComponent (typeof(CubeControllerScript));
		presumptiveFrameRate = cubeControllerScript.presumptiveFrameRate;

		keyboardRotationController = (KeyboardRotationController)playerSphere.GetComponent (typeof(KeyboardRotationController));

		target = playerSphere;

		myTransform = (Transform)GetComponent (typeof(Transform));
	}

	internal KeyboardRotationController keyboardRotationController;

	internal bool isMovingDiag;

	internal Quaternion playerRotation;
	internal Transform myTransform;

	// Update is called once per frame
	public virtual void Update () {



			playerRotation = target.transform.rotation;


			if (!dead) {

				if (noDeltaTimeForSlerp) {
					// Fixed fraction per frame, 2.5 / 60 ≈ 0.042 with the default, so the turn
					// speed follows the frame rate.
					myTransform.rotation = Quaternion.Slerp (myTransform.rotation, playerRotation, 0.016666668f * rotateWithPlayerSmoothValue);

				} else {
					// With the default, the base is about 0.0417, and at dt 1/60 the fraction is 1
					// - 0.0417^(1/60) ≈ 0.05. In this branch a larger smooth value gives a slower
					// turn.
					myTransform.rotation = Quaternion.Slerp (myTransform.rotation, playerRotation, 1 - Mathf.Pow (rotateWithPlayerSmoothValue * 0.016666668f, Time.deltaTime));
				}

			} else {


				// Once dead, the base 0.00167 gives about 10% per frame at 60 fps, which is faster
				// than the live default.
				myTransform.rotation = Quaternion.Slerp (myTransform.rotation, playerRotation, 1 - Mathf.Pow (0.0016666667f, Time.deltaTime));
			}

	}
}
