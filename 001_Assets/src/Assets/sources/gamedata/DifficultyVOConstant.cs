/*
 * Single shared object, created on first request, that holds default difficulty tuning values for
 * the reaper, weather and trap shooting as public mutable fields.
 */
using UnityEngine;
using GameDataEditor;

public class DifficultyVOConstant	{
	 
	private static DifficultyVOConstant instance = null;

	/// <summary>
	/// The first call creates the instance and later calls return it, so a field change is seen by
	/// every caller.
	/// </summary>
	static public DifficultyVOConstant GetInstance() {
		if (instance == null)
		{
			instance = new DifficultyVOConstant();
		}
		
		return instance;
	}

	public int reaperMaxPlayerHitWalls = 3;
	public int reaperHitTimeScale = 2;
	public float reaperSpeedVisibleNear = 0.4f;
	public float reaperSpeedVisibleFar = 0.4f;
	public float reaperSpeedHideFar = 0.4f;
	public float reaperVisibleDistance = 4f;
	public float reaperVisiblePropDistance = 20f;
	public float reaperVisibleWaitTimeTotal = 10f;
	public float reaperViewDistanceScale = 10f;
	public bool reaperDisabled = true;
	/// <summary>
	/// Weather levels default to the range 0 to 4 and weather time to 10 to 30.
	/// </summary>
	public int minWeatherLevel = 0;
	public int maxWeatherLevel = 4;
	public int weatherLightning = 0;
	public int weatherMeteorShower = 0;
	public int weatherBlizzard = 0;
	public int minWeatherTime = 10;
	public int maxWeatherTime = 30;
	public int trapShootPrecision = 100;
	public float trapShootReloadTime = 3;

}
