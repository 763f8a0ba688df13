/*
 * Runs one cube of a shrinking chain. Start hides one random face, places the cube at the origin
 * with its start scale and rotation, and applies one of two materials to its faces. Update shrinks
 * the cube by a fixed step each frame. It instantiates the next cube either once its scale falls
 * below half of scaleStart or when it reaches scaleMin, and it destroys itself at scaleMin. In the
 * same frame as the spawn it gives the new cube the other colorPick value, so the materials
 * alternate down the chain.
 */
using UnityEngine;

[System.Serializable]public class CubeControl : MonoBehaviour {
	
	
	public float shrinkSpeed = 5;
	public float scaleStart = 1;
	public float startRotX = 45;
	public float startRotY = 0;
	public float startRotZ = 45;
	public bool startRotRandom = false;
	public float scaleMin = .12f;
	
	public GameObject prefab;
	
	public GameObject openSide;
	
	public bool spawnHalfWay = true;
	
	private bool spawnedOnce = false;
	
	private GameObject nextCube;
	
	private bool spawnSet = false;
	
	/// <summary>
	/// 1 selects material1 and 2 selects material2; the cube that spawned this one sets it before
	/// this cube's Start reads it.
	/// </summary>
	internal int colorPick = 1;
	public Material material1;
	public Material material2;
	
    public virtual void Start() 
	{
		var yPlus = transform.Find("CubeYplus").gameObject;
		var yMinus = transform.Find("CubeYminus").gameObject;
		
		var xPlus = transform.Find("CubeXplus").gameObject;
		var xMinus = transform.Find("CubeXminus").gameObject;
		
		var zPlus = transform.Find("CubeZplus").gameObject;
		var zMinus = transform.Find("CubeZminus").gameObject;
		
		// Integer Range excludes 7, so this gives 1 to 6, one case per face, and every case
		// assigns openSide.
		int randomSide = Random.Range(1,7);
		switch(randomSide) {
			case 1:
				openSide = yPlus; 
			break;
			case 2:
				openSide = yMinus;
			break;
			case 3:
				openSide = xPlus;
			break;
			case 4:
				openSide = xMinus;
			break;
			case 5:
				openSide = zPlus; 
			break;
			case 6:
				openSide = zMinus;
			break;
		}
		
		openSide.active = false;
		
		
		transform.position = new Vector3(0,0,0);
		
		transform.localScale = new Vector3(scaleStart, scaleStart, scaleStart);
		if (startRotRandom == false) transform.eulerAngles = new Vector3(startRotX, startRotY, startRotZ);  
		if (startRotRandom == true) transform.eulerAngles = new Vector3(Random.Range(0,360), Random.Range(0,360), Random.Range(0,360));
		
		Material ourMat = null;
		
		if (colorPick == 1) ourMat = material1;
		if (colorPick == 2) ourMat = material2;
		
		// Assumes at least six children and covers only the first six; any colorPick other than 1
		// or 2 leaves ourMat null.
		for (int child = 0; child<6; child++) transform.GetChild(child).renderer.material = ourMat;
		
	}
	
    public virtual void Update() 
	{
		// The step is per frame, not per second: shrinkSpeed 5 removes 0.005 each frame, so going
		// from 1 to 0.12 takes about 176 frames and half size comes after about 100.
		transform.localScale = transform.localScale - new Vector3(shrinkSpeed/1000, shrinkSpeed/1000, shrinkSpeed/1000);
		
		if (spawnHalfWay == true && spawnedOnce == false) {
			if(transform.localScale.x < scaleStart/2) {
				nextCube = (GameObject) Instantiate(prefab, new Vector3(0,0,0), Quaternion.identity);
				spawnedOnce = true;
				}
		}
		
		
		// spawnedOnce is set here even when no spawn happens in this branch, so the colour
		// hand-off below still fires; Destroy takes effect after this frame, so the rest of Update
		// still runs.
		if(transform.localScale.x < scaleMin) {
			if (spawnHalfWay == false) 	nextCube = (GameObject) Instantiate(prefab, new Vector3(0,0,0), Quaternion.identity);
			spawnedOnce = true;
			Destroy(gameObject);
		}
		
		// This runs in the same frame as Instantiate, which is before the new cube's Start, so the
		// new cube picks its material from the flipped value.
		if (spawnedOnce == true && spawnSet == false) {
			CubeControl nextCubeControl = (CubeControl) nextCube.GetComponent(typeof(CubeControl));
			if(colorPick == 1) nextCubeControl.colorPick = 2;
			else if(colorPick == 2) nextCubeControl.colorPick = 1;
			
			spawnSet = true;
			}
	}
	

}
