/*
 * Copies the parent's TextMesh text into this object's TextMesh every frame, so the child shows
 * the parent's text, possibly a frame late depending on update order.
 */
using UnityEngine;

[System.Serializable]public class FloatingTimeReadoutClone : MonoBehaviour {
	
	
	internal TextMesh textMesh;
	internal TextMesh parentTextMesh;
	
    public virtual void Start() 
	{
		textMesh = (TextMesh) GetComponent(typeof(TextMesh));
		// Requires a parent transform whose object has a TextMesh.
		parentTextMesh = (TextMesh) transform.parent.GetComponent(typeof(TextMesh));
	}
	
    public virtual void Update() 
	{
		textMesh.text = parentTextMesh.text;
	}
}
