using UnityEngine;

[System.Serializable]
public class POTENTIAL_VALUES : MonoBehaviour {

	/// <summary>
	/// Empty class. Unity builds MonoBehaviours itself, and this constructor sets nothing.
	/// </summary>
	public POTENTIAL_VALUES () {

	}
}
