/*
 * Moves a camera rig after the player. Up to four independent smoothing passes run each frame: the
 * rig's rotation toward camRotationMarker, the rig's height toward that marker, the camera's local
 * z from the player's radius, and the camera's roll from the steering direction. Start records the
 * camera's initial local z and roll, and every later distance and tilt target is an offset from
 * those values. Radius and direction come from the HG_KeyboardControl on playerObjectHolder.
 */
using UnityEngine;

[System.Serializable]public class HG_CamFollow : MonoBehaviour {
	
	internal Transform myTransform;
	public GameObject playerHolder;
	public GameObject camRotationMarker;
	/// <summary>
	/// Used as the lerp fraction Time.deltaTime*camSpeed; at 60 fps the default 2.5 closes about 4%
	/// of each gap per frame.
	/// </summary>
	public float camSpeed = 2.5f;
	
	public bool doRotate;
	public bool doHeight = true;
	public bool doDistance = true;
	public bool doTilt;
	
	internal Transform playerHolderTransform;
	
	internal HG_KeyboardControl playerHolderScript;
	
	internal Quaternion playerRotation;
	internal float startDistance;
	internal float startTilt;
	
	public GameObject mainCam;
	
	internal Transform camTransform;
	
	public GameObject playerObjectHolder;
	
	internal HG_KeyboardControl keyboardControlScript;
	internal int direction = 1;
	internal float tiltSpeedMult = 1;
	
    public virtual void Start() 
	{
		myTransform = transform;
		playerHolderTransform = camRotationMarker.transform;
		camTransform = mainCam.transform;
		
		playerHolderScript = (HG_KeyboardControl) playerHolder.GetComponent(typeof(HG_KeyboardControl));
		
		// Captured once, so the camera's starting local z and roll in the scene set the baseline
		// for all later distance and tilt targets.
		startDistance = camTransform.localPosition.z;
		startTilt = camTransform.localEulerAngles.z;
		
		keyboardControlScript = (HG_KeyboardControl) playerObjectHolder.GetComponent(typeof(HG_KeyboardControl));
	}
	
    public virtual void Update() 
	{
		if (doRotate == true) {
			playerRotation = playerHolderTransform.rotation;
		
			myTransform.rotation = Quaternion.Slerp (myTransform.rotation, playerRotation, Time.deltaTime*camSpeed);
		}
		
		if (doHeight == true) {
			float yvar = Mathf.Lerp(myTransform.position.y, playerHolderTransform.position.y, Time.deltaTime*camSpeed);
			Vector3 origin = myTransform.position;
			origin.y = yvar;
			myTransform.position = origin;	
		}
		
		
		if (doDistance == true) {
			// Target z equals startDistance when the radius is 3; each unit of radius above 3
			// subtracts one from the target, so a radius of 5 aims two units lower on local z.
			float distance = Mathf.Lerp(camTransform.localPosition.z, startDistance - (keyboardControlScript.radius - 3), Time.deltaTime*camSpeed);
			Vector3 pos = camTransform.localPosition;
			pos.z = distance;
			camTransform.localPosition = pos;
		}
		
		if (doTilt == true) {
			
			direction = keyboardControlScript.direction;
			// Target roll is startTilt for direction 1, its negative for -1, and 0 for no input;
			// returning to level uses a quarter of the speed.
			if (direction == 0) tiltSpeedMult = .25f; else tiltSpeedMult = 1;
			
			float z = Mathf.LerpAngle(camTransform.localEulerAngles.z, startTilt * direction, Time.deltaTime*camSpeed * tiltSpeedMult);
			Vector3 rot = camTransform.localEulerAngles;
			rot.z = z;
			camTransform.localEulerAngles = rot;
		}
		
		
	}
}
