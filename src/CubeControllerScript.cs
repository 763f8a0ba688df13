/*
 * Spawns the cubes one at a time and picks each one's pattern. A cube raises spawnNow once it has
 * shrunk enough, and the next Update consumes the flag. That Update either starts an opposite, 90
 * or 45 series by chance (or forces a 90 series early) or spawns a plain cube with random
 * rotation. Series cubes take prevCubeRotationEuler, which each fertile cube writes in its Start,
 * and add a z offset. The countdown fields and prevCubeSeries flags carry state across spawns and
 * across the changes from one series kind to another. Each spawn steps colorPicker and
 * cubePatternPick round-robin, and the two Resume methods reset this state from outside.
 */
using UnityEngine;

public class CubeControllerScript : MonoBehaviour 
{
	public int presumptiveFrameRate = 60;
	
	public bool alterCamBounceForPFR;
	
	//Just used for the readout, do not change here!!! Change in the inspector
	public GameObject timeReadout;
	internal TimeReadoutScript timeReadoutScript;
	
	public float defaultScaleStart = 1.0f;
	public float defaultShrinkSpeed = 5.0f;
	
	public GameObject[] cubePatterns;
	/// <summary>
	/// Default 1 until Start counts the arrays.
	/// </summary>
	internal int cubePatternArraySize = 1;
	/// <summary>
	/// Series branches subtract 1 before instantiating, and the end of Update adds 1 back. So a
	/// series cube reuses the pattern of the previous spawn, while a plain cube takes the next one.
	/// </summary>
	internal int cubePatternPick;
	
	public Material[] sideMaterials;
	
	public Material[] rimMaterials;
	
	public Material[] darkerRimMaterials;
	public bool useDarkerNormals;
	public bool useDarkerOpps;
	public bool useDarker45s;
	public bool useDarker90s;
	
	internal int materialArraySize = 1;
	internal int colorPicker;
	
	
	internal bool spawnNow;
	internal GameObject nextCube;
	internal CubeControl_V2 nextCubeScript;
	
	/// <summary>
	/// Written by each fertile cube's Start. Read here as the base for series rotations.
	/// </summary>
	internal Vector3 prevCubeRotationEuler = new Vector3(0,0,0);
	
	public float nonSeriesRimMod;
	
	public int chanceToSpawnOppositeSeries = 15;
	public int chanceToRepeatOppositeSeries = 1;
	public int seriesOppositeDefaultCount = 2;
	public float seriesOppositeRimMod = 0.1f;
	
	public int chanceToSpawn90Series = 25;
	public int chanceToRepeat90Series = 5;
	public int series90DefaultCount = 3;
	public float series90ShrinkMod = 3.5f;
	public float series90FirstScaleMod = 0.1f;
	public float series90RestScaleMod = -0.1f;
	public float series90ScaleToTriggerSpawn = 0.6f;
	public float series90RimMod = 0.25f;
	
	public int chanceToSpawn45Series = 25;
	public int chanceToRepeat45Series = 5;
	public bool series45IsSpecial90 = true;
	public int series45DefaultCount = 6;
	public float series45ShrinkMod = 3.5f;
	public float series45FirstScaleMod = 0.1f;
	public float series45RestScaleMod = -0.1f;
	public float series45ScaleToTriggerSpawn = 0.7f;
	public float series45RimMod = 0.25f;
	
	internal int series90CountLeft;
	internal int seriesOppositeCountLeft;
	internal int series45CountLeft;
	
	internal bool isInSeries;
	
	internal bool prevCubeSeries90;
	internal bool prevCubeSeriesOpposite;
	internal bool prevCubeSeries45;
	
	internal int cubeCountSinceLastPattern;
	public int maxCountBeforePattern = 5;
	
	/// <summary>
	/// Scales the cumulative chance thresholds. 0 turns off the opposite and 90 picks, and 2
	/// doubles them.
	/// </summary>
	internal float chanceMod = 1;
	
	public int chanceOppositeSpawns90 = 25;
	public int chance90SpawnsOpposite = 100;
	public int chance45Spawns90 = 50;
	
	public float timeReverse90Starts = 20;
	internal bool allowReverse90;
	
	public float graceperiodBeforeSpecials = 10.0f;
	public float graceperiodBeforeOppSpawns90s = 10.0f;
	
	public float end45GracePeriod = 8;
	public float endTimeFor45Appearances = 20;
	/// <summary>
	/// Update sets this to 0 or 100 before each roll, so the initial 50 is never used there.
	/// </summary>
	internal int bonusChance45 = 50;
	
	public float endTimeForRestrictingSeriesRotation = 15;
	
	public float timeBefore90MakesInfertile = 15;
	
	public bool doGuaranteeEarly90 = true;
	public float timeToGuarantee90 = 5.0f;
	internal bool guaranteed90Fulfilled;
	
	internal GameObject cameraHolder;
	
	
	internal HighScoreNotification highScoreNotificationScript;
	internal CollisionBehavior collisionBehaviorScript;
	
	public bool useHighScoreTextNotifier;
	
	public bool doUndoubleNormalRims = false;
	public bool doUndouble45Rims = false;
	public bool stopDoublingWhenDead = true;
	public float stopDoublingTimeOverride = 15;
	
	public bool pulseLast45 = false;
	public bool doBlink45s = false;
	
	// Use this for initialization
	public void Start () 
	{
		// These objects are found by name, so objects with exactly these names must be in the
		// scene.
		cameraHolder = GameObject.Find("Camera Holder");
		
		if (useHighScoreTextNotifier == true)
		{
			highScoreNotificationScript = (HighScoreNotification)GameObject.Find("HighscoreNotification").GetComponent(typeof(HighScoreNotification));
		}
		
		collisionBehaviorScript = (CollisionBehavior)GameObject.Find("PlayerCylinder").GetComponent(typeof(CollisionBehavior));
		
		timeReadoutScript = (TimeReadoutScript)timeReadout.GetComponent(typeof(TimeReadoutScript));
		
		// With no start screen, the first cube is made here from pattern 0, and its prefab values
		// become the defaults.
		if (collisionBehaviorScript.useStartScreen == false)
		{
			nextCube = (GameObject)Instantiate(cubePatterns[0], new Vector3(0,0,0), Quaternion.identity);
			
			nextCubeScript = (CubeControl_V2)nextCube.GetComponent(typeof(CubeControl_V2));
			
			nextCubeScript.cubeController = gameObject;
			nextCubeScript.timeReadoutScript = timeReadoutScript;
			
			defaultScaleStart = nextCubeScript.scaleStart;
			defaultShrinkSpeed = nextCubeScript.shrinkSpeed;
			
			colorPicker += 1;
			
			// materialArraySize still holds its default 1 here because it is counted below.
			// colorPicker goes 0 → 1 → wraps to 0, so the first cube gets color 0.
			if (colorPicker > materialArraySize - 1)
			{
				colorPicker = 0;
			}
			
			nextCubeScript.colorPick = colorPicker;
			nextCubeScript.rimAlphaModifier = nonSeriesRimMod;
		
		}
		
		int i = 0;
		foreach(GameObject cubePattern in cubePatterns) 
		{
		    i++;
		}
    	
		cubePatternArraySize = i;
		
		i = 0;
		foreach(Material sideMaterial in sideMaterials) 
		{
		    i++;
		}
    	
		materialArraySize = i;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if (spawnNow == true)
		{
			if (isInSeries == false)
			{
				
			
				if (cubeCountSinceLastPattern < maxCountBeforePattern)
				{
					chanceMod = 1;
					bonusChance45 = 0;
				}
				else
				{
					// Both operands are ints, so with 15 + 25 = 40 this is 100 / 40 = 2 and series
					// chances double after maxCountBeforePattern plain cubes.
					chanceMod = 100/(chanceToSpawnOppositeSeries + chanceToSpawn90Series);
					bonusChance45 = 0;
				}
			
				// Up to graceperiodBeforeSpecials, opposite and 90 picks can't happen. Between
				// end45GracePeriod and that limit (8–10 s by default), bonus 100 makes the 45 test
				// pass for every roll 0..99; before 8 s nothing starts.
				if (timeReadoutScript.timer <= graceperiodBeforeSpecials)
				{
					chanceMod = 0;
					
					if (timeReadoutScript.timer >= end45GracePeriod)
					{
						bonusChance45 = 100;
					}
				}
				
				// Rolls 0..99 against cumulative thresholds. With chanceMod 1: below 15 →
				// opposite, below 40 → 90, below 65 → 45, the last only while the timer is at most
				// endTimeFor45Appearances.
				int randChance = Random.Range(0, 100);
				
				if (randChance < (chanceToSpawnOppositeSeries * chanceMod))
				{
					isInSeries = true;
					seriesOppositeCountLeft = seriesOppositeDefaultCount;
					cubeCountSinceLastPattern = 0;
				}
				else if (randChance < (chanceToSpawnOppositeSeries + chanceToSpawn90Series) * chanceMod)
				{
					isInSeries = true;
					series90CountLeft = series90DefaultCount;
					cubeCountSinceLastPattern = 0;
				}
				else if ((randChance < ((chanceToSpawnOppositeSeries + chanceToSpawn90Series + chanceToSpawn45Series) * chanceMod) + bonusChance45) && timeReadoutScript.timer <= endTimeFor45Appearances)
				{
					isInSeries = true;
					series45CountLeft = series45DefaultCount;
					cubeCountSinceLastPattern = 0;
				}
				
				//If early
				if (timeReadoutScript.timer >= timeToGuarantee90 && doGuaranteeEarly90 == true && guaranteed90Fulfilled == false)
				{
					isInSeries = true;
					series90CountLeft = series90DefaultCount;
					cubeCountSinceLastPattern = 0;
					seriesOppositeCountLeft = 0;
					series45CountLeft = 0;
				}
				
				// A plain cube keeps the prefab's random rotation and counts towards the next
				// pattern bonus.
				if (isInSeries == false)
				{
					nextCube = (GameObject)Instantiate(cubePatterns[cubePatternPick], new Vector3(0,0,0), Quaternion.identity);
					
					nextCubeScript = (CubeControl_V2)nextCube.GetComponent(typeof(CubeControl_V2));
			
					nextCubeScript.cubeController = gameObject;
					nextCubeScript.timeReadoutScript = timeReadoutScript;
					
					nextCubeScript.rimAlphaModifier = nonSeriesRimMod;
					
					if (useDarkerNormals == true)
					{
						nextCubeScript.rimDarker = true;
					}
					
					if (doUndoubleNormalRims == true)
					{
						nextCubeScript.doPulseRimScale = false;
					}

					prevCubeSeries90 = false;
					prevCubeSeriesOpposite = false;
					prevCubeSeries45 = false;
					cubeCountSinceLastPattern += 1;
				}
			}
			
			// isInSeries may have been set just above, so the first series cube spawns in this
			// same Update. Priority: 45, then 90, then opposite.
			if (isInSeries == true)
			{
				if (series45CountLeft > 0)
				{
					cubePatternPick -= 1;
					
					if (cubePatternPick < 0)
					{
						cubePatternPick = cubePatternArraySize - 1;
					}
					
					
					nextCube = (GameObject)Instantiate(cubePatterns[cubePatternPick], new Vector3(0,0,0), Quaternion.identity);
					
					nextCubeScript = (CubeControl_V2)nextCube.GetComponent(typeof(CubeControl_V2));
					
					nextCubeScript.cubeController = gameObject;
					nextCubeScript.timeReadoutScript = timeReadoutScript;
					// Set here so the first-cube branch below can replace it with its own
					// fraction.
					nextCubeScript.scaleFractionForSpawnNext = series45ScaleToTriggerSpawn;
					
					nextCubeScript.startRotRandom = false;
					nextCubeScript.isOpposite = true;
					nextCubeScript.startRotX = prevCubeRotationEuler.x;
					nextCubeScript.startRotY = prevCubeRotationEuler.y;
					
					if (series45IsSpecial90 == false)
					{
						nextCubeScript.startRotZ = (prevCubeRotationEuler.z + 45) % 360;
					}
					else
					{
						// Alternates by the count's parity. With 6: counts 6, 4, 2 add 90 and
						// counts 5, 3, 1 add 270, so z swings back and forth.
						if (series45CountLeft % 2 == 0)
						{
							nextCubeScript.startRotZ = (prevCubeRotationEuler.z + 90) % 360;
						}
						else
						{
							nextCubeScript.startRotZ = (prevCubeRotationEuler.z + (360 - 90)) % 360;
						}
					}
					
					nextCubeScript.shrinkSpeed = nextCubeScript.shrinkSpeed + series45ShrinkMod;
					
					//Blink mod
					if (doBlink45s == true)
					{
						nextCubeScript.doBlinkRim = true;	
					}
					
					if (timeReadoutScript.timer <= endTimeForRestrictingSeriesRotation)
					{
						nextCubeScript.restrictSeriesRotation = true;			
					}
					
					// The first cube of a fresh series starts larger. With start 1.0: 1.1, trigger
					// (1.1 − 0.1 − 0.1) × 0.7 = 0.63, fraction 0.63 / 1.1 ≈ 0.573. So it signals
					// at the same x, 0.63, as a later 0.9 cube.
					if (series45CountLeft == series45DefaultCount && prevCubeSeries45 == false)
					{
						nextCubeScript.scaleStart = nextCubeScript.scaleStart + series45FirstScaleMod;
						
						float spawnNextScale = (nextCubeScript.scaleStart - series45FirstScaleMod + series45RestScaleMod) * series45ScaleToTriggerSpawn;
						
						nextCubeScript.scaleFractionForSpawnNext = spawnNextScale / nextCubeScript.scaleStart;
					}
					else
					{
						nextCubeScript.scaleStart = nextCubeScript.scaleStart + series45RestScaleMod;
					}

					nextCubeScript.rimAlphaModifier = series45RimMod;
					
					if (useDarker45s == true)
					{
						nextCubeScript.rimDarker = true;
					}
					
					if (doUndouble45Rims == true)
					{
						nextCubeScript.doPulseRimScale = false;
						
						// With both flags on, only the last 45 cube, spawned at count 1, keeps
						// its doubled rim.
						if (pulseLast45 == true && series45CountLeft == 1)
						{
							nextCubeScript.doPulseRimScale = true;
						}
					}
					
					prevCubeSeries45 = true;
					prevCubeSeries90 = false;
					prevCubeSeriesOpposite = false;
					
					series45CountLeft -= 1;
					
					// <= on a 0..99 roll gives chance + 1 outcomes: 5 means 6 in 100.
					if (series45CountLeft <= 0 && Random.Range(0, 100) <= chanceToRepeat45Series && timeReadoutScript.timer >= graceperiodBeforeSpecials)
					{
						series45CountLeft = series45DefaultCount;
					}
					
					//Transition!!
					if (series45CountLeft <= 0)
					{
						// Setting prevCubeSeries90 makes the next 90 cube skip the first-cube
						// scale bump and allows reversal from its first cube.
						if (Random.Range(0, 100) <= chance45Spawns90)
						{
							prevCubeSeries90 = true;
							series90CountLeft = series90DefaultCount;
						}
						else
						{
							isInSeries = false;
						}
					}
					
				}
				else if (series90CountLeft > 0)
				{
					cubePatternPick -= 1;
					
					if (cubePatternPick < 0)
					{
						cubePatternPick = cubePatternArraySize - 1;
					}
					
					
					nextCube = (GameObject)Instantiate(cubePatterns[cubePatternPick], new Vector3(0,0,0), Quaternion.identity);
					
					nextCubeScript = (CubeControl_V2)nextCube.GetComponent(typeof(CubeControl_V2));
					
					nextCubeScript.cubeController = gameObject;
					nextCubeScript.timeReadoutScript = timeReadoutScript;

					nextCubeScript.startRotRandom = false;
					nextCubeScript.isOpposite = true;
					nextCubeScript.startRotX = prevCubeRotationEuler.x;
					nextCubeScript.startRotY = prevCubeRotationEuler.y;
					nextCubeScript.startRotZ = (prevCubeRotationEuler.z + 90) % 360;
					
					if (timeReadoutScript.timer <= endTimeForRestrictingSeriesRotation)
					{
						nextCubeScript.restrictSeriesRotation = true;
					}
					
					// Decided once per 90 series, on its first cube. At 20 s the chance is min(60,
					// 75), so rolls 0..60 allow reversal.
					if (series90CountLeft == series90DefaultCount && timeReadoutScript.timer >= timeReverse90Starts)
					{
						if (Random.Range(0, 100) <= Mathf.Min(timeReadoutScript.timer * 3, 75))
						{
							allowReverse90 = true;
						}
						else
						{
							allowReverse90 = false;
						}
					}
					
					// Per cube, once reversal is allowed: z goes −90 (as +270) instead of +90,
					// with chance min(timer × 1.1, 50).
					if (prevCubeSeries90 == true && allowReverse90 == true)
					{
						if (Random.Range(0, 100) <= Mathf.Min(timeReadoutScript.timer * 1.1f, 50))
						{
							nextCubeScript.startRotZ = (prevCubeRotationEuler.z + (360 - 90)) % 360;
						}
					}

					nextCubeScript.shrinkSpeed = nextCubeScript.shrinkSpeed + series90ShrinkMod;
					
					if (series90CountLeft == series90DefaultCount && prevCubeSeries90 == false)
					{
						nextCubeScript.scaleStart = nextCubeScript.scaleStart + series90FirstScaleMod;
						
						float spawnNextScale = (nextCubeScript.scaleStart - series90FirstScaleMod + series90RestScaleMod) * series90ScaleToTriggerSpawn;
						
						nextCubeScript.scaleFractionForSpawnNext = spawnNextScale / nextCubeScript.scaleStart;
					}
					else
					{
						nextCubeScript.scaleStart = nextCubeScript.scaleStart + series90RestScaleMod;
					}
					
					nextCubeScript.rimAlphaModifier = series90RimMod;
					
					if (useDarker90s == true)
					{
						nextCubeScript.rimDarker = true;		
					}
					
					prevCubeSeries90 = true;
					prevCubeSeriesOpposite = false;
					prevCubeSeries45 = false;
					
					series90CountLeft -= 1;
					
					if (series90CountLeft <= 0 && Random.Range(0, 100) <= chanceToRepeat90Series && timeReadoutScript.timer >= graceperiodBeforeSpecials)
					{
						series90CountLeft = series90DefaultCount;
					}
					
					//Transition!!
					if (series90CountLeft <= 0)
					{
						// 100 + timer is at least 100, so after the grace period every roll leads
						// into an opposite series. Before it, the series ends.
						if (Random.Range(0, 100) <= (chance90SpawnsOpposite + timeReadoutScript.timer) && timeReadoutScript.timer >= graceperiodBeforeSpecials)
						{
							seriesOppositeCountLeft = seriesOppositeDefaultCount;
						}
						else
						{
							isInSeries = false;
						}
					}
					
					guaranteed90Fulfilled = true;
					
				}
				else if (seriesOppositeCountLeft > 0)
				{
					cubePatternPick -= 1;
					
					if(cubePatternPick < 0)
					{
						cubePatternPick = cubePatternArraySize - 1;
					}
					
					
					nextCube = (GameObject)Instantiate(cubePatterns[cubePatternPick], new Vector3(0,0,0), Quaternion.identity);
					
					nextCubeScript = (CubeControl_V2)nextCube.GetComponent(typeof(CubeControl_V2));
					
					nextCubeScript.cubeController = gameObject;
					nextCubeScript.timeReadoutScript = timeReadoutScript;

					nextCubeScript.startRotRandom = false;
					nextCubeScript.isOpposite = true;
					nextCubeScript.startRotX = prevCubeRotationEuler.x;
					nextCubeScript.startRotY = prevCubeRotationEuler.y;
					// Opposite cubes keep the prefab's shrink speed, scale and spawn fraction, and
					// only flip z by 180.
					nextCubeScript.startRotZ = (prevCubeRotationEuler.z + 180) % 360;
					nextCubeScript.rimAlphaModifier = seriesOppositeRimMod;
					
					if (useDarkerOpps == true)
					{
						nextCubeScript.rimDarker = true;
					}
					
					prevCubeSeriesOpposite = true;
					prevCubeSeries90 = false;
					prevCubeSeries45 = false;
					
					seriesOppositeCountLeft -= 1;
					
					// The repeat chance grows with time: at 40 s it is 1 + 10, so 12 rolls in 100.
					if (seriesOppositeCountLeft <= 0 && Random.Range(0,100) <= (chanceToRepeatOppositeSeries + Mathf.Min(timeReadoutScript.timer/4, 50)) && timeReadoutScript.timer >= graceperiodBeforeSpecials)
					{
						seriesOppositeCountLeft = seriesOppositeDefaultCount;
					}
					
					//Transition!!
					if (seriesOppositeCountLeft <= 0)
					{
						// 25 + timer, so at 30 s rolls 0..55 start a 90 series.
						if (Random.Range(0, 100) <= (chanceOppositeSpawns90 + timeReadoutScript.timer) && timeReadoutScript.timer >= graceperiodBeforeOppSpawns90s)
						{
							series90CountLeft = series90DefaultCount;
						}
						else
						{
							isInSeries = false;
						}
					}
				}
			}
			
			
			// With 3 materials, colors run 0, 1, 2, 0…
			colorPicker += 1;
			
			if (colorPicker > materialArraySize - 1)
			{
				colorPicker = 0;
			}
			
			nextCubeScript.colorPick = colorPicker;
			
			
			// Lets early cubes keep pulsing their doubled rim after death, until the override time
			// passes.
			if (stopDoublingWhenDead == false && timeReadoutScript.timer <= stopDoublingTimeOverride)
			{
				nextCubeScript.stopDoublingWhenDead = false;
			}
			
			cubePatternPick += 1;
			
			if(cubePatternPick > cubePatternArraySize - 1)
			{
				cubePatternPick = 0;
			}
			
			// Cleared so each cube's signal produces exactly one spawn.
			spawnNow = false;
		}
	}
	
	/// <summary>
	/// Ends all series and resets the reversal and early-90 state, so the guarantee applies again.
	/// Then it spawns a fresh pattern-0 cube and clears the end flags on the readout, collision and
	/// notifier scripts. colorPicker keeps counting from where it was.
	/// </summary>
	public void ResumeFromEndState()
	{
		spawnNow = false;
		
		series90CountLeft = 0;
		seriesOppositeCountLeft = 0;
		series45CountLeft = 0;
		
		isInSeries = false;
		
		prevCubeSeries90 = false;
		prevCubeSeriesOpposite = false;
		prevCubeSeries45 = false;
		
		allowReverse90 = false;
		
		guaranteed90Fulfilled = false;
		
		nextCube = (GameObject)Instantiate(cubePatterns[0], new Vector3(0,0,0), Quaternion.identity);
		
		nextCubeScript = (CubeControl_V2)nextCube.GetComponent(typeof(CubeControl_V2));
		
		nextCubeScript.cubeController = gameObject;
		nextCubeScript.timeReadoutScript = timeReadoutScript;
		
		if (doUndoubleNormalRims == true)
		{
			nextCubeScript.doPulseRimScale = false;
			
		}
		
		colorPicker += 1;
		
		if (colorPicker > materialArraySize - 1)
		{
			colorPicker = 0;
		}
		
		nextCubeScript.colorPick = colorPicker;
		
		if (useDarkerNormals == true)
		{
			nextCubeScript.rimDarker = true;
		}
		
		if (stopDoublingWhenDead == false)
		{
			nextCubeScript.stopDoublingWhenDead = false;
		}
		
		timeReadoutScript.dead = false;
		timeReadoutScript.deadHandled = false;
		timeReadoutScript.isNewHighScore = false;
		
		collisionBehaviorScript.percentPosHandled = false;
		
		if (useHighScoreTextNotifier == true)
		{
			highScoreNotificationScript.triggered = false;
		}
	}
	
	public void ResumeFromEmptyGoal()
	{
		// Nothing is instantiated here. The next Update skips the chance block because isInSeries
		// is true, and starts a three-cube opposite series.
		spawnNow = true;
		
		isInSeries = true;
		
		series90CountLeft = 0;
		seriesOppositeCountLeft = 3;
		series45CountLeft = 0;
	}
	
	
}
