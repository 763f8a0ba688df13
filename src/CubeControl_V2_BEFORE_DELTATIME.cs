using UnityEngine;

[System.Serializable]
public class CubeControl_V2_BEFORE_DELTATIME : MonoBehaviour {

	public float shrinkSpeed = 5f;
	public float scaleStart = 1.0f;
	public float scaleMin = 0.12f;

	public GameObject prefab;

	public float scaleFractionForSpawnNext = 0.6f;
	private bool spawnedOnce = false;

	private GameObject nextCube;

	private bool spawnSet = false;

	internal int colorPick = 1;

	public Material material1;
	public Material material2;
	public Material material3;

	public Material rimMaterial1;
	public Material rimMaterial2;
	public Material rimMaterial3;

	internal Material sideMaterial;
	internal Material rimMaterial;

	public GameObject[] CubeSides;
	public GameObject[] CubeRims;
	
	// Use this for initialization
	public virtual void Start () {
	
		// initial set-up

		transform.position = new Vector3 (0, 0, 0);

		transform.localScale = new Vector3 (scaleStart, scaleStart, scaleStart);

	transform.eulerAngles = new Vector3 (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360));

		// A colorPick outside 1 to 3 leaves both materials unset.
		if (colorPick == 1) {
			sideMaterial = material1;
			rimMaterial = rimMaterial1;
		}
		if (colorPick == 2) {
			sideMaterial = material2;
			rimMaterial = rimMaterial2;
		}
		if (colorPick == 3) {
			sideMaterial = material3;
			rimMaterial = rimMaterial3;
		}


		foreach (GameObject Side in CubeSides) {
			Side.renderer.material = sideMaterial;
		}
		foreach (GameObject Rim in CubeRims) {
			Rim.renderer.material = rimMaterial;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {

	// The shrink is a fixed amount per frame, so its speed follows the frame rate: with
	// shrinkSpeed 5, scale drops 0.005 per frame, 0.3 per second at 60 fps.
	transform.localScale -= new Vector3 (shrinkSpeed / 1000, shrinkSpeed / 1000, shrinkSpeed / 1000);
		// ^ shouldve realized theres deltaTime, but oh well. This stuff works.

		// when the current scale has reached scaleFractionForSpawnNext..
		if (!spawnedOnce) {
		// With the defaults the next cube spawns once scale falls below 1.0 × 0.6 = 0.6;
		// spawnedOnce keeps it to one spawn per cube.
		if (transform.localScale.x < (scaleStart * scaleFractionForSpawnNext)) {
			// spawn the next cube
			nextCube = Instantiate (prefab, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			// make sure this only happens once
				spawnedOnce = true;				}
		}

		// destroy everything when the scale gets too small
		if (transform.localScale.x < scaleMin) {
		// Destroy takes effect at the end of the frame, so the colour hand-off and rim fade below
		// still run this frame.
		Destroy (gameObject);
	}


		// Before Destroying Everything, set the next cube's color.

		CubeControl_V2 cubeScript;
		if (spawnedOnce && !spawnSet) {
			// The prefab must carry CubeControl_V2. Colours cycle 1→2→3→1, and the pick is set in
			// the spawn frame, before the new cube's Start reads it.
			cubeScript = (CubeControl_V2)nextCube.GetComponent (typeof(CubeControl_V2));
			if (colorPick == 1) {
				cubeScript.colorPick = 2;
			} else if (colorPick == 2) {
				cubeScript.colorPick = 3;
			} else if (colorPick == 3) {
				cubeScript.colorPick = 1;
			}
			spawnSet = true;
		}




		// handle rim alpha fading each scale loop

		float pingPong = Mathf.PingPong (Time.time, 0.25f);
		// This changes the shared rim material asset, so every rim using it fades together; alpha
		// runs 0 to 0.25 and back every 0.5 s.
		Color rimColor = rimMaterial.color;
		rimColor.a = pingPong;
	rimMaterial.color = rimColor;
		}
}
