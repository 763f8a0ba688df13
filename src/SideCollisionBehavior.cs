/*
 * Puts the player sphere back to its earlier angles while a collider tagged CubeRimTag stays in
 * this trigger. FixedUpdate samples the sphere's local Euler angles and rotation. LateUpdate
 * copies them into the previous-frame fields. OnTriggerStay writes those previous angles back
 * unless the cylinder's CollisionBehavior reports dead.
 */
using UnityEngine;

[System.Serializable]
public class SideCollisionBehavior : MonoBehaviour {

	public int orientationX;
	public int orientationZ;

	public GameObject playerCylinder;
	internal CollisionBehavior playerCylScript;

	public GameObject playerSphere;
	internal CollisionBehavior collisionBehavior;

	internal KeyboardRotationController keyboardRotationController;



	// Use this for initialization
	public virtual void Start () {


		playerCylScript = (CollisionBehavior)playerCylinder.GetComponent (typeof(CollisionBehavior));

	}


	internal float rotX;
	internal float rotY;
	internal float rotZ;

	internal float prevRotX;
	internal float prevRotY;
	internal float prevRotZ;


	public Quaternion prevRotQ = Quaternion.identity;
	public Quaternion rotQ = Quaternion.identity;

	public virtual void FixedUpdate () {
			rotX = playerSphere.transform.localEulerAngles.x;
			rotY = playerSphere.transform.localEulerAngles.y;
			rotZ = playerSphere.transform.localEulerAngles.z;

			rotQ = playerSphere.transform.rotation;
	}
	
	public virtual void OnTriggerStay (Collider other) {

		if (other.gameObject.tag == "CubeRimTag") {
			if (!playerCylScript.dead) {
				// Trigger callbacks run after FixedUpdate but before LateUpdate, so these fields
				// still hold the angles copied at the end of the last frame, not this step's
				// sample.
				playerSphere.transform.localEulerAngles = new Vector3 (prevRotX, prevRotY, prevRotZ);

			}
		}
	}
	/// <summary>
	/// Must run after the physics callbacks so the rollback above uses the earlier sample.
	/// </summary>
	public virtual void LateUpdate () {
		
			prevRotX = rotX;
			prevRotY = rotY;
			prevRotZ = rotZ;

			prevRotQ = rotQ;
	}
}
