/*
 * Draws a two-point line from this object to the world origin, using its parent's material, and
 * hides the line once the object comes within 0.5 units of the origin.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[System.Serializable]public class LineForDistance : MonoBehaviour {
	
	internal Transform myTransform;
	
	internal LineRenderer lineRenderer;
	
	internal Vector3 directionVector;

    public virtual void Start() 
	{
		myTransform = transform;
		lineRenderer = (LineRenderer) GetComponent(typeof(LineRenderer));
		// Requires the parent to have a renderer; the line then takes on the parent's colour.
		lineRenderer.material = myTransform.parent.renderer.material;
		lineRenderer.SetVertexCount(2);
		directionVector = myTransform.position.normalized;
		directionVector *= .5f;
		
	}
	
    public virtual void Update() 
	{
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, Vector3.zero); 
		
		// The renderer is only ever disabled here, so the line stays hidden even if the object
		// later moves back out.
		if(!(transform.position.magnitude > .5f)) lineRenderer.enabled = false;
	}
}
