using UnityEngine;

/// <summary>
/// Empty component with no fields or methods; it adds no behaviour to the object it is attached to.
/// </summary>
[System.Serializable]
public class POTENTIAL_VALUES : MonoBehaviour {
}
