/*
 * Eases the camera's background colour toward a target colour, and picks a new random target on
 * roughly one frame in a hundred.
 */
using UnityEngine;

[System.Serializable]public class BackgroundColorShift : MonoBehaviour {
	
	public float smoothPercent = 20;
	public Color targetColor = Color.black;

    public virtual void Start() 
	{	
		camera.backgroundColor = Color.black;
	}
	
    public virtual void Update() 
	{
		int rand = Random.Range(0,100);
		// Random.Range with int bounds excludes 100, so only a roll of 99 passes, a 1-in-100
		// chance each frame; alpha is kept from the current background.
		if (rand > 98) targetColor = new Color(Random.value, Random.value, Random.value, camera.backgroundColor.a);
		
		// Each frame closes smoothPercent/100 of the remaining gap, not scaled by time: at 20, a
		// channel gap of 1.0 becomes 0.8, then 0.64.
		camera.backgroundColor = Color.Lerp(camera.backgroundColor, targetColor, (smoothPercent/100));
	}
}
