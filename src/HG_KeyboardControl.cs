/*
 * Steers the player around a vertical axis. Horizontal input sets a direction of -1, 0 or 1. The
 * radius is derived from this object's local height and then clamped. The child player object is
 * placed at that radius on local z, and this object is rotated so that the player's speed along
 * the circle stays near linSpeed whatever the radius. The same input also raises or lowers this
 * object. HG_CamFollow reads the radius and direction fields.
 */
using UnityEngine;

[System.Serializable]public class HG_KeyboardControl : MonoBehaviour {
	
	  
	public GameObject playerObject;
	public float linSpeed = 1;
	public float ySpeed = .1f;
	public float radiusThreshhold = 1;
	public float radiusMultiplier = 1;
	public bool doRemoveNeck;
	internal float yThreshhold;
	public bool doLineToPlayer = true;
	
	internal LineRenderer lineRenderer;
	
	internal Transform myTransform;	
	internal Transform childTransform;
	internal int direction;
	internal float radius = 3;
	internal float pi = 3.14159f;
	internal float rotateSpeed;
	
	
    public virtual void Start() 
	{
		myTransform = transform;
		childTransform = playerObject.transform;
		
		if (doLineToPlayer) lineRenderer = (LineRenderer) gameObject.GetComponent(typeof(LineRenderer));
		
		// The local height at which the two radius mappings below meet; radiusMultiplier must not
		// be zero here.
		yThreshhold = radiusThreshhold/radiusMultiplier;
	}
	
    public virtual void Update() 
	{
		if(Input.GetAxis("Horizontal") > 0) direction = 1;
		if(Input.GetAxis("Horizontal") < 0) direction = -1;
		if(Input.GetAxis("Horizontal") == 0) direction = 0;
		
		
		if (doRemoveNeck == false) {
			radius = Mathf.Abs(myTransform.localPosition.y) * radiusMultiplier;
		} else {
			if (myTransform.localPosition.y >= yThreshhold) {
				radius = myTransform.localPosition.y *radiusMultiplier;
			} else {
				// Below yThreshhold the radius grows again as the object descends: with a
				// threshold of 1 and a multiplier of 1, a y of -2 gives 1 + 3 = 4.
				radius = radiusThreshhold + ((yThreshhold- myTransform.localPosition.y))*radiusMultiplier;
			}
		}
		
		// The negated comparison floors the radius at radiusThreshhold and also replaces NaN.
		if (!(radius > radiusThreshhold)) radius = radiusThreshhold;
		
		Vector3 pos = childTransform.localPosition;
		pos.z = radius;
		childTransform.localPosition = pos;
		
		// Degrees per 60th of a second for an arc length of linSpeed: with a radius of 3,
		// 360/(2π·3) ≈ 19.1; positive input gives a negative turn.
		rotateSpeed = -direction*360*linSpeed/(2*pi*radius);
		
		myTransform.Rotate (0, rotateSpeed* Time.deltaTime*60, 0);
		
		// The multiplier Time.deltaTime*60 makes ySpeed a per-60-fps-frame amount; pressing right
		// moves down and pressing left moves up.
		float moveVar = myTransform.position.y + (-direction*ySpeed * Time.deltaTime*60);
		Vector3 pos2 = myTransform.position;
		pos2.y = moveVar;
		myTransform.position = pos2;
		
		if (doLineToPlayer) {
			lineRenderer.SetPosition(0, myTransform.position);
			lineRenderer.SetPosition(1, childTransform.position);
		}
		
	}
}
