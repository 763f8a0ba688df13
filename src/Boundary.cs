/*
 * Holds a serializable min and max Vector2 pair, both starting at zero.
 */
using UnityEngine;

[System.Serializable]
public class Boundary
{
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}
