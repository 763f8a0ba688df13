/*
 * Shows the shared timer from the TimeReadout object's TimeReadoutScript as floating text. It is
 * hidden by scaling to zero while dead. A "!" is appended for a new high score, and a fixed
 * closing message replaces the text when doingEmptyGoal is set.
 */
using UnityEngine;

[System.Serializable]public class FloatingTimeReadout : MonoBehaviour {
	
	internal float timer;
	internal TimeReadoutScript timeReadoutScript;
	internal TextMesh textMesh;
	
	internal Transform myTransform;
	
    public virtual void Start() 
	{
		textMesh = (TextMesh) GetComponent(typeof(TextMesh));
		// Needs a scene object named exactly "TimeReadout" that carries a TimeReadoutScript.
		timeReadoutScript = (TimeReadoutScript) GameObject.Find("TimeReadout").GetComponent(typeof(TimeReadoutScript));
		myTransform = transform;
	}
	
    public virtual void Update() 
	{
		 
		if (timeReadoutScript.dead == true) {
			myTransform.localScale = new Vector3(0, 0, 0);
		} else {
		timer = timeReadoutScript.timer;
			// The "0.00" format rounds to two decimals, so 12.3456 shows as "12.35".
			textMesh.text = timer.ToString("0.00");
			myTransform.localScale = new Vector3(.4f, .4f, .4f);
			
						
			if (timeReadoutScript.isNewHighScore == true) {
				textMesh.text += "!";
			}
			
			// Checked last so that its message overrides both the timer text and the "!".
			if (timeReadoutScript.doingEmptyGoal == true) {
				textMesh.text = "60.00!\n \n \n Thanks for \n \n \n Playing!";
			}
		}
	}

}
