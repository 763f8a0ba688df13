/*
 * Makes one cube shrink until it removes itself, and tells the spawner when to make the next cube.
 * The spawner sets the internal fields right after Instantiate, so Start sees them when it reads
 * the controller's frame rate and materials, sets scale and rotation, and builds or hides a
 * doubled rim. Each Update moves the doubled rim's pulse, shrinks the cube, and raises the
 * controller's spawnNow flag once the cube's x scale drops below scaleStart times
 * scaleFractionForSpawnNext. As the cube keeps shrinking it speeds up, then turns off its side
 * colliders, then destroys itself.
 */
using UnityEngine;

public class CubeControl_V2 : MonoBehaviour 
{
	/// <summary>
	/// Update divides this by 1000 and multiplies it by deltaTime and presumptiveFrameRate. At 60
	/// fps with a rate of 60, 6.5 takes 0.0065 off each axis per frame.
	/// </summary>
	public float shrinkSpeed = 6.5f;
	public float scaleStart = 1.0f;
	
	//Instanitiate with these:
	internal bool startRotRandom = true;
	/// <summary>
	/// Read only when startRotRandom is false. Series spawns copy the previous cube's angles here.
	/// </summary>
	internal float startRotX = 45;
	internal float startRotY;
	internal float startRotZ = 45;
	
	
	
	/// <summary>
	/// The thresholds below are compared with localScale.x as it falls. With these defaults the
	/// cube speeds up at 0.22, loses its colliders at 0.19 and is destroyed at 0.12.
	/// </summary>
	public float scaleMin = 0.12f;
	public float scaleDeact = 0.19f;
	public float scaleFinishAlready = 0.22f;
	
	public float finishAlreadyShrinkSpeedMod = 0.01f;
	
	public GameObject prefab;

	/// <summary>
	/// This is a fraction of scaleStart. With 1.0 and 0.6, the spawn signal fires once x drops
	/// below 0.6.
	/// </summary>
	public float scaleFractionForSpawnNext = 0.6f;
	
	/// <summary>
	/// Keeps the spawn signal to one per cube.
	/// </summary>
	private bool spawnedOnce;
	
	//Instantiate with these:
	internal int colorPick = 1;
	internal Material sideMaterial;
	internal Material rimMaterial;
	
	public GameObject[] CubeSides;
	public GameObject[] CubeRims;
	
	internal int presumptiveFrameRate = 60;
	
	public GameObject cubeController;
	internal CubeControllerScript cubeControllerScript;
	
	internal bool dead;
	
	//Instantiate with this:
	internal bool isOpposite;

	/// <summary>
	/// Added to the rim alpha in both the pulsing and the dead case.
	/// </summary>
	internal float rimAlphaModifier;
	internal bool rimDarker;
	
	internal bool doSpawnExtraInfertile;
	internal bool isInfertile;
	internal bool spawnedExtraInfertileOnce;
	public GameObject infertileCubePrefab;
	internal CubeControl_V2 infertileCubeScript;
	
	public bool restrictSeriesRotation;
	
	internal TimeReadoutScript timeReadoutScript;
	
	public bool doPulseRimAlpha = true;
	public float rimAlphaIfNoPulse = 0.5f;
	
	public bool doPulseRimScale;
	public bool doPulseRimOutward = false;
	internal Vector3 rimScaleStart;
	internal Vector3 rimPositionStart;
	
	public bool isPreDoubledPrefab = false;
	public GameObject rimDoubled;
	internal Transform rimDoubledTransform;
	
	/// <summary>
	/// Scales the doubled rim's starting size and shortens the pulse range by the amount it exceeds
	/// 1.
	/// </summary>
	public float rimDoubledStartScaleMod = 1.0f;
	
	internal bool stopDoublingWhenDead = true;
	
	public float rimPulseTime = 0.5f;
	public float rimPulseScaleFactor = 0.25f;
	/// <summary>
	/// rimPulseScaleFactor / rimPulseTime, so the pulse ramp takes rimPulseTime seconds: 0.25 / 0.5
	/// = 0.5 per second.
	/// </summary>
	internal float rimPulseTimeMod;
	
	
	
	//For speedfix
	internal Transform myTransform;
	
	internal bool doBlinkRim = false;
	internal float blinkTimer;
	internal GameObject rimToBlink;
	
// Use this for initialization
	public void Start () 
	{
		// cubeController has to be assigned before this runs; the spawner does that right after
		// Instantiate.
		cubeControllerScript = (CubeControllerScript)cubeController.GetComponent(typeof(CubeControllerScript));
		presumptiveFrameRate = cubeControllerScript.presumptiveFrameRate;
		
		
		//Start Position etc
		transform.position = new Vector3(0,0,0);
		transform.localScale = new Vector3(scaleStart, scaleStart, scaleStart);
		
		if (startRotRandom == false)
		{
			transform.eulerAngles = new Vector3(startRotX, startRotY, startRotZ);
		}
		
		//Random Rotation
		if (startRotRandom == true)
		{
			transform.eulerAngles = new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
		}
		
		// Opposite cubes get an extra yaw on local y. The int overload of Random.Range excludes
		// its maximum, so the yaw is -10..-1 when restricted and otherwise -45..44.
		if (isOpposite == true)
		{
			float tempRot = 0;
			
			if (restrictSeriesRotation == true)
			{
				tempRot = Random.Range(-10, 0);
			}
			else
			{
				tempRot = Random.Range(-45, 45);
			}
			
			transform.Rotate(new Vector3(0,tempRot,0), Space.Self);
		}
		
		// Only fertile cubes record their final rotation, and the next series cube builds on that
		// rotation.
		if (isInfertile == false)
		{
			cubeControllerScript.prevCubeRotationEuler = transform.eulerAngles;
		}
		
		// colorPick indexes every material array, so it must be below the arrays' length.
		sideMaterial = cubeControllerScript.sideMaterials[colorPick];
		if (rimDarker == false)
		{
			rimMaterial = cubeControllerScript.rimMaterials[colorPick];
		}
		else
		{
			rimMaterial = cubeControllerScript.darkerRimMaterials[colorPick];
		}
		
		
		foreach(GameObject CubeSidePart in CubeSides) 
		{
			CubeSidePart.renderer.material = sideMaterial;
		}
		
		foreach(GameObject CubeRimPart in CubeRims) 
		{
			CubeRimPart.renderer.material = rimMaterial;
		}
		
		if (doPulseRimAlpha == false)
		{
			Color rimColor = rimMaterial.color;
			rimColor.a = rimAlphaIfNoPulse;
			rimMaterial.color = rimColor;
		}
		
		if (doPulseRimScale == true)
		{
			if (isPreDoubledPrefab == false)
			{
				// The doubled rim is a copy of the first rim, parented to this cube so it shrinks
				// with it.
				rimDoubled = (GameObject)Instantiate(CubeRims[0], CubeRims[0].transform.position, CubeRims[0].transform.rotation );
				rimDoubled.transform.parent = transform;
			}
			else
			{
				rimDoubled.renderer.material = rimMaterial;
			}
			
			rimPulseTimeMod = rimPulseScaleFactor / rimPulseTime;		

			rimDoubledTransform = rimDoubled.transform;
			// The base scale for every pulse, taken once so the pulses don't compound.
			rimScaleStart = rimDoubledTransform.localScale * rimDoubledStartScaleMod;
			rimPositionStart = rimDoubledTransform.localPosition;
		}
		else
		{
			if (isPreDoubledPrefab == true)
			{
				// A prefab that already has a doubled rim hides it when pulsing is off.
				rimDoubled.active = false;
			}
		}
		
		//For speedfix
		myTransform = gameObject.transform;
		
		if (doBlinkRim == true)
		{
			rimToBlink = CubeRims[0];
		}
	
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if (doPulseRimScale == true)
		{
			// A sawtooth. With factor 0.25, mod 1 and 0.5/s, pulse climbs from 1 to 1.25 and
			// restarts every 0.5 s. A mod of 1.1 narrows the range to 1..1.15.
			float pulse = 1 + Mathf.Repeat(Time.time * rimPulseTimeMod, rimPulseScaleFactor - (rimDoubledStartScaleMod - 1));
			
			if (dead == true)
			{
				Color deadRimColor = rimMaterial.color;
				deadRimColor.a = 0.25f + rimAlphaModifier + 0.025f;
				rimMaterial.color = deadRimColor;
				
				if (stopDoublingWhenDead == true)
				{
					// Pulse 0 makes the outward formula give 2 + factor, which is 2.25 × start;
					// pulse 1 restores the start size inward.
					if (doPulseRimOutward == true)
					{
						pulse = 0;	
					}
					else
					{
						pulse = 1;
					}				
					
					if (isPreDoubledPrefab == true)
					{
						rimDoubled.active = false;
					}
				}
				
			}
			
			if (doPulseRimOutward == false)
			{
				// Only x and z are scaled, so the rim grows in its own plane.
				Vector3 rimScale = rimDoubledTransform.localScale;
				rimScale.x = rimScaleStart.x * pulse;
				rimDoubledTransform.localScale = rimScale;
				rimScale = rimDoubledTransform.localScale;
				rimScale.z = rimScaleStart.z * pulse;
				rimDoubledTransform.localScale = rimScale;
			}
			else
			{
				Vector3 rimScale = rimDoubledTransform.localScale;
				// This mirrors the sawtooth: pulse 1 → 1.25 × start, and pulse 1.25 → 1.0 × start.
				rimScale.x = rimScaleStart.x * (1 + rimPulseScaleFactor - pulse + 1);
				rimDoubledTransform.localScale = rimScale;
				rimScale = rimDoubledTransform.localScale;
				rimScale.z = rimScaleStart.z * (1 + rimPulseScaleFactor - pulse + 1);
				rimDoubledTransform.localScale = rimScale;
			}
		
		}
		
		if (dead == false)
		{
			float shrinkSpeedFix = shrinkSpeed / 1000  * Time.deltaTime * presumptiveFrameRate;

			myTransform.localScale = myTransform.localScale - new Vector3(shrinkSpeedFix, shrinkSpeedFix, shrinkSpeedFix);

			if (doPulseRimAlpha == true)
			{
				Color rimColor = rimMaterial.color;
				// PingPong moves between 0 and 0.25 over time, so alpha runs from mod + 0.025 to
				// mod + 0.275.
				rimColor.a = Mathf.PingPong(Time.time, 0.25f) + rimAlphaModifier + 0.025f;
				rimMaterial.color = rimColor;
			}
			
			if (doBlinkRim == true)
			{
				// Counts frames, not seconds. Every fifth frame flips the rim, so it shows for 5
				// frames and hides for 5.
				blinkTimer += 1;
				
				if (Mathf.Floor(blinkTimer) % 5 == 0)
				{
					rimToBlink.active = !rimToBlink.active;
				}
			}
			
			if (spawnedOnce == false && isInfertile == false)
			{
				if (myTransform.localScale.x < (scaleStart * scaleFractionForSpawnNext))
				{
					cubeControllerScript.spawnNow = true;
					spawnedOnce = true;
				}
			}
			
			if (scaleFinishAlready >= myTransform.localScale.x)
			{
				// The mod is added once per entry in CubeSides each frame. With 6 sides and 0.01,
				// shrinkSpeed grows by 0.06 per frame.
				foreach(GameObject CubeSidePart in CubeSides) 
				{
					shrinkSpeed += finishAlreadyShrinkSpeedMod;
				}
			}
			
			if (scaleDeact >= myTransform.localScale.x)
			{
				foreach(GameObject CubeSidePart in CubeSides) 
				{
					CubeSidePart.collider.enabled = false;
				}
			}
			
			if (scaleMin >= myTransform.localScale.x)
			{
				Destroy(gameObject);
			}
		}
	}
}
