using UnityEngine;

[System.Serializable]
public class MouseRotationController : MonoBehaviour {

	public float speedMouse = 500.0f;
	public float speedKey = 5.0f;

	// Use this for initialization
	public virtual void Start () {
	
	}
			
	// Update is called once per frame
	public virtual void Update () {

	// World space keeps the controls fixed to the screen axes. Mouse Y tilts about X, and negated
	// Mouse X rolls about Z.
	transform.Rotate (new Vector3 (Input.GetAxis("Mouse Y"), 0, -Input.GetAxis ("Mouse X")) * Time.deltaTime * speedMouse, Space.World);
		// dont need deltaTime here maybe. Because we're multiplying by the current mouse position, we arent going to change the rotation amount drastically.

	}
}
