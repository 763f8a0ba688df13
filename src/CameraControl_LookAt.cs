/*
 * Turns this object every frame so its forward axis faces the world origin.
 */
using UnityEngine;

[System.Serializable]public class CameraControl_LookAt : MonoBehaviour {
	

    public virtual void Start() 
	{
	}
	
    public virtual void Update() 
	{
		transform.LookAt(Vector3.zero);
	}
}
