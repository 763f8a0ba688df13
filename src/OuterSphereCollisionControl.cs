/*
 * Shows this object's mesh only while a collider tagged CubeEdgeTag stays in its trigger, and
 * tints it to match the touching cube. Each trigger-stay call sets the timer to 1 and swaps the
 * material. Update then shows the renderer while the count is positive and decays it. Start needs
 * an object named CubeController to read the frame rate from.
 */
using UnityEngine;

[System.Serializable]
public class OuterSphereCollisionControl : MonoBehaviour {

	internal MeshRenderer meshRenderer;

	internal int timerCount;

	internal GameObject cubeController;
	internal CubeControllerScript cubeControllerScript;
	internal int presumptiveFrameRate = 60;

	public bool newBehavior = false;

	public Material[] sphereMaterials;

	// Use this for initialization
	public virtual void Start () {

		cubeController = GameObject.Find ("CubeController");
		cubeControllerScript = (CubeControllerScript)cubeController.GetComponent (typeof(CubeControllerScript));
		presumptiveFrameRate = cubeControllerScript.presumptiveFrameRate;

		meshRenderer = (MeshRenderer)GetComponent (typeof(MeshRenderer));
		meshRenderer.enabled = false;
		
	}
			
	// Update is called once per frame
	public virtual void Update () {


		if (timerCount < 0) {
			timerCount = 0;
		}


		if (timerCount > 0) {
			meshRenderer.enabled = true;
		} else {
			meshRenderer.enabled = false;
		}


		// At 60 fps one frame subtracts 0.5, and the int cast truncates 1 - 0.5 to 0, so the mesh
		// hides one frame after contact stops.
		timerCount = (int)(timerCount - 0.5f * Time.deltaTime * presumptiveFrameRate);

	}

	public virtual void OnTriggerStay (Collider other) {
		
		if (other.gameObject.tag == "CubeEdgeTag") {
			if (!newBehavior) {
				timerCount = 1;
			renderer.material = ((CubeControl_V2)other.transform.parent.GetComponent (typeof(CubeControl_V2))).rimMaterial;
			} else {
				timerCount = 1;
				// The cube's colorPick value is used directly as the array index.
				renderer.material = sphereMaterials [((CubeControl_V2)other.transform.parent.GetComponent (typeof(CubeControl_V2))).colorPick];

				float pingPong = Mathf.PingPong (Time.time, 0.25f);
				// PingPong over 0.25 swings every half second, so alpha moves between 0.025 and
				// 0.275.
				float targetAlpha = pingPong + 0.025f;
				Color sphereColor = renderer.material.color;
				sphereColor.a = targetAlpha;
				renderer.material.color = sphereColor;

			}
		}
	}
}
