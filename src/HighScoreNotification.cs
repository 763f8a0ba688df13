/*
 * Raises a "High Score!" label once TimeReadoutScript reports a new high score while not dead and
 * with a high score of at least 0.1. The whole behaviour is skipped while ignoreAll is true, which
 * is the default. Until it triggers, the label is held at startYPosition.
 */
using UnityEngine;

[System.Serializable]public class HighScoreNotification : MonoBehaviour {
	
	public string triggerText = "High Score!";
	internal bool triggered;
	public float startYPosition = -2.79f;
	public bool ignoreAll = true;
	
	internal TextMesh textMesh;
	internal TimeReadoutScript timeReadoutScript;
	
 	
    public virtual void Start() 
	{
		timeReadoutScript = (TimeReadoutScript) GameObject.Find("TimeReadout").GetComponent(typeof(TimeReadoutScript));
		textMesh = (TextMesh) GetComponent(typeof(TextMesh));
	}
	
    public virtual void Update() 
	{
		if (ignoreAll == false) {
			// triggered is never cleared in this class, so once set the label keeps rising for the
			// rest of the object's life.
			if (timeReadoutScript.isNewHighScore == true && !timeReadoutScript.dead && !(timeReadoutScript.highscore < .1f)) {
				triggered = true;
			}
			
			if (triggered) {
				// The label rises 0.05 units per 60th of a second until its local y exceeds 4, and
				// the text is assigned only while it rises.
				if(!(transform.localPosition.y > 4)){
					float y = transform.localPosition.y + (.05f*Time.deltaTime*60);
					Vector3 pos = transform.localPosition;
					pos.y = y;
					transform.localPosition = pos;
					
					textMesh.text = triggerText;	
				}			
			}
			
			if (!triggered) {
				Vector3 origin = transform.localPosition;
				origin.y = startYPosition;
					transform.localPosition = origin;	
			}
		
		}
	}

}
