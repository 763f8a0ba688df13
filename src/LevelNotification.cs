/*
 * Raises this label while TimeReadoutScript's timer is at or above timeThreshold and snaps it back
 * to startYPosition when the timer falls below that value.
 */
using UnityEngine;

[System.Serializable]public class LevelNotification : MonoBehaviour {
	
	public bool triggered;
	public float timeThreshold = 10;
	public float startYPosition = -2.79f;
	
	internal TimeReadoutScript timeReadoutScript;
	
    public virtual void Start() 
	{
		timeReadoutScript = (TimeReadoutScript) GameObject.Find("TimeReadout").GetComponent(typeof(TimeReadoutScript));
	}
	
    public virtual void Update() 
	{
		// Unlike the high-score label, the trigger is recomputed every frame, so a lower timer
		// resets the label at once.
		if (timeReadoutScript.timer >= timeThreshold) {
			triggered = true;
		} else {
		triggered = false;
     
		}
		
		if (triggered) {
			// The label rises 0.05 per 60th of a second and stops above 4; from -2.79 that takes
			// about 136 frames, or about 2.3 s.
			if(!(transform.localPosition.y > 4)){
				float y = transform.localPosition.y + (.05f*Time.deltaTime*60);
				Vector3 pos = transform.localPosition;
				pos.y = y;
				transform.localPosition = pos;
			}			
		}
		
		if (!triggered) {
			Vector3 origin = transform.localPosition;
			origin.y = startYPosition;
				transform.localPosition = origin;	
		}
	}
}
