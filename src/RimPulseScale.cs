using UnityEngine;

[System.Serializable]
public class RimPulseScale : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {

		// X and Z scale swing between 1 and 1.05, up in 0.25 s and down in 0.25 s; Y stays 1.
		float pulseScale = 1 + Mathf.PingPong (Time.time / 5, 0.05f);
		transform.localScale = new Vector3 (pulseScale, 1, pulseScale);

	}
}
