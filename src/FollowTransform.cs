using UnityEngine;

[System.Serializable]
public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;
	public bool faceForward = false;

	//-----------------

	private Transform thisTransform;

	public virtual void Start ()
	{
		thisTransform = transform; // Cache the transform of the GameObject this script is attached to for performance
	}

	public virtual void Update ()
	{
		// Position is copied every frame. Rotation is only copied through forward, and only when
		// faceForward is set.
		thisTransform.position = targetTransform.position;
		if (faceForward)
			thisTransform.forward = targetTransform.forward;
	}
}
