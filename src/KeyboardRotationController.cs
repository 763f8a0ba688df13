/*
 * Turns arrow and axis input into rotation. Each frame, Horizontal and Vertical set hspeed and
 * vspeed to ±speedKey or 0, scaled up when one axis is held alone and down when both are held.
 * While dead is false it rotates this object, either about world axes or around the origin along
 * the camera's axes or along a blend of camera and object axes. Once dead is true, the same input
 * can orbit the camera's parent around the origin instead.
 */
using UnityEngine;

[System.Serializable]public class KeyboardRotationController : MonoBehaviour {
	
	public float speedMouse = 500;
	public float speedKey = 2.5f;
	public bool rotateRelativeToCamera;
	
	public GameObject cameraObject;
	
	public bool rotateCameraAfterDeath = true;
	
	internal float hspeed;
	internal float vspeed;
	
	internal GameObject cubeController;
	internal CubeControllerScript cubeControllerScript;
	/// <summary>
	/// Copied in Start from the CubeController object's CubeControllerScript; multiplied by
	/// Time.deltaTime it turns per-frame degrees into steady rates, so 2.5 at 60 gives 150 degrees
	/// per second.
	/// </summary>
	internal int presumptiveFrameRate = 60;
	
	internal bool dead;
	
	public float orthographicSpeedCheat = 1.1f;
	public float diagSpeedCheat = .9f;
	
	internal bool isMovingDiag;
	
	internal Transform myTransform;
	
	internal Transform cameraTransform;
	internal Transform cameraHolderTransform;
	
	public bool doMovementFromAverageAxis;
	public GameObject rotAvePlaceholder;
	
	internal Transform rotAveTransform;
	
	
    public virtual void Start() 
	{
		cubeController = GameObject.Find("CubeController");
		cubeControllerScript = (CubeControllerScript) cubeController.GetComponent(typeof(CubeControllerScript));
		presumptiveFrameRate = cubeControllerScript.presumptiveFrameRate;
		
		myTransform = transform;
		
		cameraTransform = cameraObject.transform;
		
		// The camera's parent is what orbits after death.
		cameraHolderTransform = cameraTransform.parent.transform;
		
		if (doMovementFromAverageAxis) rotAveTransform = rotAvePlaceholder.transform; 
	}
	
    public virtual void Update() 
	{
		if(Input.GetAxis("Horizontal")>0)
		{
			hspeed=speedKey;
		}
		else if(Input.GetAxis("Horizontal")<0)
		{	
			hspeed=-speedKey;
		}
		else
		{
			hspeed=0;
		}
		
		if(Input.GetAxis("Vertical")>0)
		{
			vspeed=speedKey;
		}
		else if(Input.GetAxis("Vertical")<0)
		{
			vspeed=-speedKey;
		}
		else
		{
			vspeed=0;
		}
		
		
		// With the defaults, a single axis gives 2.5 × 1.1 = 2.75 and a diagonal gives 2.25 on
		// each axis, about 3.18 combined.
		if (hspeed != 0 && vspeed == 0) {
			hspeed *= orthographicSpeedCheat;
			isMovingDiag = false; 
		}
		
		if (vspeed != 0 && hspeed == 0) {
			vspeed *= orthographicSpeedCheat;
			isMovingDiag = false; 
		}
		
		if (vspeed != 0 && hspeed != 0) {
			hspeed *= diagSpeedCheat;
			vspeed *= diagSpeedCheat;
			isMovingDiag = true; 
		}
		
		if (dead == false) {
			if (rotateRelativeToCamera == false) {
				// This path is not scaled by Time.deltaTime, so its turn rate depends on the frame
				// rate.
				myTransform.Rotate(new Vector3(vspeed, 0, -hspeed), Space.World);
			}
			if(rotateRelativeToCamera == true) {
				
				if (doMovementFromAverageAxis == false) {
				myTransform.RotateAround(Vector3.zero, cameraTransform.right, vspeed *Time.deltaTime*presumptiveFrameRate);
				myTransform.RotateAround(Vector3.zero, cameraTransform.up, -hspeed *Time.deltaTime*presumptiveFrameRate);
				}
				
				if (doMovementFromAverageAxis == true) {
					
					// Sets the placeholder 20% of the way from the camera's rotation toward this
					// object's rotation, then uses its right and up axes for the turn.
					rotAveTransform.rotation = Quaternion.Slerp(cameraTransform.rotation, myTransform.rotation, .2f);
					
					myTransform.RotateAround(Vector3.zero, rotAveTransform.right, vspeed *Time.deltaTime*presumptiveFrameRate);
					myTransform.RotateAround(Vector3.zero, rotAveTransform.up, -hspeed *Time.deltaTime*presumptiveFrameRate);
				}
					
			}
		}
		
		
		// Input is still read after death; it moves the camera holder around the origin, while
		// this object stays fixed.
		if (dead == true && rotateCameraAfterDeath == true) {
			cameraHolderTransform.RotateAround(Vector3.zero, cameraObject.transform.right, vspeed *Time.deltaTime*presumptiveFrameRate);
			cameraHolderTransform.RotateAround(Vector3.zero, cameraObject.transform.up, -hspeed *Time.deltaTime*presumptiveFrameRate);
		}
		
	}
}
