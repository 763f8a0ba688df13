/*
 * Moves the camera up and down each frame by setting its local y position within a distance range,
 * using settings read at Start from the CubeController and the TimeReadout objects. While the
 * parent RotateWithPlayerSphere is alive, the camera either eases to the middle of the range until
 * the delayed start time or bounces with Mathf.PingPong. It can also jitter just before the
 * 60-second mark and switch to a wider, faster range once the goal is handled. On death it eases
 * the height down to 1, restores the original range and resets timeCounter, which
 * CollisionBehavior also zeroes on restart.
 */
using UnityEngine;

[System.Serializable]
public class CameraBounce : MonoBehaviour {

	//public
	
	public float startDistance = 2.515155f;
	public float maxDistance = 3;
	public float minDistance = 2;
	public float pingPongSpeed = 2;
	
	/// <summary>
	/// These are copied from the public range and speed in Start, so the post-60 values can be
	/// undone on death.
	/// </summary>
	internal float origMax = 3;
	internal float origMin = 2;
	internal float origSpeed = 2;
	
	public bool doPost60Adjust;
	public float post60Max = 4;
	public float post60Min = 1;
	public float post60Speed = 6;
	
	public bool doShakeBefore60;
	internal float shakeAmt = 0.01f;
	
	internal bool alterSpeedForPresumptiveFrameRate;
	
	//internal
	
	internal float distanceDiff;
	internal float pingPongSpeedOrig;
	internal float pingPongValue;
	
	//controller stuff
	internal GameObject cubeController;
	internal CubeControllerScript cubeControllerScript;
	internal int presumptiveFrameRate = 60;
	
	internal float timeCounter;
	
	internal RotateWithPlayerSphere cameraHolderScript;
	private Transform myTransform;
	
	// delay the bounce until ~ 10 seconds in
	public bool doDelayBounce;
	public float bounceStartTime = 10;
	public float bounceSpeedAdjust = 1;
	public float highscoreForDelayBounceOverride = 20;
	public bool ignoreBounceAdjustWhenDelayOverride;
	internal bool delayBounceOverridden;
	internal bool bounceHandled;
	
	internal TimeReadoutScript timeReadoutScript;
	
	internal float halfwayPoint = 2.5f;
	internal float speedMult = 1;

	public void Start () {
		myTransform = transform;
		
		// set up cube controller to get pfr value
		cubeController = GameObject.Find ("CubeController");
		cubeControllerScript = cubeController.GetComponent (typeof(CubeControllerScript)) as CubeControllerScript;
		presumptiveFrameRate = cubeControllerScript.presumptiveFrameRate;
		alterSpeedForPresumptiveFrameRate = cubeControllerScript.alterCamBounceForPFR;
		
		pingPongSpeedOrig = pingPongSpeed;
		cameraHolderScript = transform.parent.GetComponent (typeof(RotateWithPlayerSphere)) as RotateWithPlayerSphere;
		
		timeReadoutScript = GameObject.Find("TimeReadout").GetComponent (typeof(TimeReadoutScript)) as TimeReadoutScript;
		// This is taken from the initial range only, so the later post-60 range does not move the
		// easing target.
		halfwayPoint = (minDistance + maxDistance) * 0.5f;
		speedMult = bounceSpeedAdjust;
		
		origMax = maxDistance;
		origMin = minDistance;
		origSpeed = pingPongSpeed;
	}
		
	public void Update () {
		distanceDiff = maxDistance - minDistance;
		
		// With the PFR flag set, the clock is scaled by presumptiveFrameRate/60; for example, at
		// 30 the bounce runs at half speed.
		if (!alterSpeedForPresumptiveFrameRate) timeCounter += Time.deltaTime * speedMult;
		else timeCounter += Time.deltaTime * speedMult * presumptiveFrameRate / 60;
		
		if (cameraHolderScript.dead == false) {
			
			if (doDelayBounce && bounceHandled == false) {
				if (timeReadoutScript.timer >= bounceStartTime) {
					// This starts the bounce mid-range instead of at the bottom when the speed is
					// 2; with the defaults, timeCounter becomes 0.25 and PingPong(0.5, 1) gives
					// 0.5, so y is 2 + 0.5 = 2.5, the halfway point that the easing was heading
					// to.
					timeCounter = distanceDiff * 0.25f;
					bounceHandled = true;
				} else {
					// The factor 0.1 * deltaTime * 60 closes about a tenth of the gap each frame
					// at 60 fps.
					var value = Mathf.Lerp(myTransform.localPosition.y, halfwayPoint, 0.1f * Time.deltaTime * 60);
					var hop = myTransform.localPosition;
					myTransform.localPosition = new Vector3(hop.x, value, hop.z);
				}
			} else {
				pingPongValue = Mathf.PingPong(timeCounter * pingPongSpeed, distanceDiff);
				var newYPos = minDistance + pingPongValue;
				var temp2 = myTransform.localPosition;
				myTransform.localPosition = new Vector3(temp2.x, newYPos, temp2.z);
			}
			
			if (doShakeBefore60) {
				// Between 55 seconds and the goal being handled, x and z jitter by up to ±0.01
				// each frame.
				if (timeReadoutScript.timer >= 55 && timeReadoutScript.goalHandled == false) {
					var amt = Random.Range(-shakeAmt,shakeAmt);
					var temp1 = myTransform.localPosition;
					myTransform.localPosition = new Vector3(amt, temp1.y, temp1.z);
					
					amt = Random.Range(-shakeAmt,shakeAmt);
					var temp3 = myTransform.localPosition;
					myTransform.localPosition = new Vector3(temp3.x, temp3.y, amt);
				}
				
				// During the empty goal, x and z are snapped back to 0 so that no leftover shake
				// offset remains.
				if (timeReadoutScript.doingEmptyGoal == true) {
					var temp5 = myTransform.localPosition;
					myTransform.localPosition = new Vector3(0, temp5.y, temp5.z);
					
					var temp6 = myTransform.localPosition;
					myTransform.localPosition = new Vector3(temp6.x, temp6.y, 0);
				}
			}
			
			if (doPost60Adjust && timeReadoutScript.goalHandled == true && timeReadoutScript.doingEmptyGoal == false) {
				maxDistance = post60Max;
				minDistance = post60Min;
				pingPongSpeed = post60Speed;
			}
			
		} else {
			// The camera eases toward height 1, closing about a fifth of the gap per frame at 60
			// fps.
			var newY = Mathf.Lerp(myTransform.localPosition.y, 1, 0.2f * Time.deltaTime * 60);
			var temp4 = myTransform.localPosition;
			myTransform.localPosition = new Vector3(temp4.x, newY, temp4.z);
			
			if (doPost60Adjust) {
				maxDistance = origMax;
				minDistance = origMin;
				pingPongSpeed = origSpeed;
			}
			
			if (doDelayBounce) {
				// The delay is re-armed on every death. Once the highscore reaches the threshold,
				// the delay is switched off, and it is turned back on when the highscore later
				// falls below it, for example after a reset.
				bounceHandled = false;
				if (timeReadoutScript.highscore >= highscoreForDelayBounceOverride) {
					doDelayBounce = false;
					if (ignoreBounceAdjustWhenDelayOverride) speedMult = 1f;
					delayBounceOverridden = true;
				}
			}
			if (delayBounceOverridden && timeReadoutScript.highscore < highscoreForDelayBounceOverride) {
				doDelayBounce = true;
				speedMult = bounceSpeedAdjust;
				delayBounceOverridden = false;
			}
			
			// Because the counter is zeroed, the next bounce starts at minDistance.
			timeCounter = 0;
		}
	}
}
