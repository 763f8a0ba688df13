/*
 * Sets the application frame-rate target at load and can force a garbage collection at regular
 * frame intervals.
 */
using UnityEngine;

[System.Serializable]public class LimitFrameRate : MonoBehaviour {

	public float targetFramerate = 60;
	
	public bool garbageCollectEachSecond;

	
    public virtual void Awake() 
	{
		// Runs in Awake, before any Start; the cast truncates fractional targets.
		Application.targetFrameRate = (int) targetFramerate;
	}

    public virtual void Update() 
	{
		if(garbageCollectEachSecond) 
		{
			// Runs every 30th frame, which is twice per second at 60 fps.
			if(Time.frameCount%30==0)
			{
				System.GC.Collect();
			}
		}
	}
}
