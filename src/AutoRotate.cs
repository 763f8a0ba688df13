using UnityEngine;

[System.Serializable]
public class AutoRotate : MonoBehaviour {
	public bool rotX;
	public bool rotY = true;
	public bool rotZ;
	public float speedX;
	public float speedY = 10;
	public float speedZ;
	
	public float speedMax = 20;
	public float speedMin = 5;
	
	internal GameObject cubeController;
	internal CubeControllerScript cubeControllerScript;
	internal int presumptiveFrameRate = 60;
	
	/// <summary>
	/// Needs an object named "CubeController" carrying CubeControllerScript, or Start throws.
	/// </summary>
	public void Start () {
		// set up cube controller to get pfr value
		cubeController = GameObject.Find ("CubeController");
		cubeControllerScript = cubeController.GetComponent (typeof(CubeControllerScript)) as CubeControllerScript;
		presumptiveFrameRate = cubeControllerScript.presumptiveFrameRate;
	}
	
	public void Update () {
		// variate the speed by adding or subtracting from the speed via a random amount
		// keep the speed between min and max
		
		if (rotX) {
			// Each enabled axis drifts by up to 2 per frame and is then clamped to the
			// speedMin..speedMax range, so a start value outside it snaps to the nearest bound on
			// the first frame.
			speedX += Random.Range(-2f, 2f);
			if (speedX > speedMax) speedX = speedMax;
			if (speedX < speedMin) speedX = speedMin;
		}
		if (rotY) {
			speedY += Random.Range(-2f, 2f);
			if (speedY > speedMax) speedY = speedMax;
			if (speedY < speedMin) speedY = speedMin;
		}
		if (rotZ) {
			speedZ += Random.Range(-2f, 2f);
			if (speedZ > speedMax) speedZ = speedMax;
			if (speedZ < speedMin) speedZ = speedMin;
		}
		
		// Speeds are degrees per frame at the presumptive frame rate; multiplying by deltaTime and
		// that rate keeps the spin rate the same at any real frame rate, e.g. 10 * (1/60) * 60 =
		// 10 degrees per frame at 60 fps.
		transform.Rotate(new Vector3(speedX,speedY,speedZ) *  Time.deltaTime * presumptiveFrameRate);
	}
}
