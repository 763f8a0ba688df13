using UnityEngine;

/// <summary>
/// Mirrors the main camera horizontally by negating X in its projection matrix.
/// </summary>
public class FPCameraFlip : MonoBehaviour 
{
	// Use this for initialization
	public void Start () 
	{
		Matrix4x4 matrix = Camera.main.projectionMatrix;
		// Negating X also reverses triangle winding, which can change which faces are culled.
		matrix *=  Matrix4x4.Scale(new Vector3(-1, 1, 1));
		Camera.main.projectionMatrix = matrix;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
	}
}
