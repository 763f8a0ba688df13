using UnityEngine;

/// <summary>
/// Hides the listed objects when the scene starts.
/// </summary>
public class DeactivateChildArray : MonoBehaviour 
{
	public GameObject[] deactivateThese;
	
	// Use this for initialization
	public void Start () 
	{
		foreach (GameObject deactThisOne in deactivateThese)
		{
			// Every entry must be assigned, or this throws on start.
			deactThisOne.active = false;
		}	
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
	}
}
