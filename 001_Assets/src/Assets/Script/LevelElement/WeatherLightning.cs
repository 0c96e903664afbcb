/*
 * Runs the lightning storm weather. On start it picks per-level tuning, enables rain particles,
 * tints the scene and places a vortex ahead of the camera. Each update drifts, spins and fades the
 * vortex, and outside the opening and closing tint windows it spawns pooled bolts at random points
 * on the track ahead of the player. Stopping returns all bolts to the pool and hides the vortex.
 * The Weather base class calls these hooks and supplies level, duration, totalDuration and
 * cosmetic.
 */
using UnityEngine;

[System.Serializable]
public class LightningParametersPerLevel
{
    /// <summary>
    /// Per-level tuning: distances are measured along the track ahead of the player and times are
    /// in seconds, while moveLightning and moveLightningSpeed are copied onto each spawned bolt.
    /// </summary>
    public bool moveLightning;
    public float lightningAheadDistanceMin = 100;
	public float lightningAheadDistanceMax = 300;
	public float minTimeBetweenLightnings = 0.2f;
	public float maxTimeBetweenLightnings = 0.5f;
	public float lightningMinLife = 0.1f;
	public float lightningMaxLife = 0.3f;
    public float moveLightningSpeed = 20.0f;
}

public class WeatherLightning : Weather
{
    
    public GameObject meteorStormVortex;
    public GameObject vortexMesh;
    public LightningParametersPerLevel[] parametersPerLevel;
    
	public Gradient flashGradient = new Gradient();
	public Color skyColor = Color.red;
	public Color vortexColor = Color.red;
	public Color weatherColor = Color.red;
	public float weatherColorTransitionTime = 1.0f;
	public float meteorTargetDistance = 200;
    public float thunderSoundMinTime = 2;
    public float thunderSoundMaxTime = 5;
    
	private float nextLightningTime;
    private LightningParametersPerLevel parameters;
    private Vector3 vortexVel;
    private Material vortexMaterial;
    
	private float nextThunderSoundTime;
    
    public void Awake()
    {
        // Five entries are expected, but a wrong count is only logged; OnStartWeather falls back
        // to the last entry for levels past the end.
        if(parametersPerLevel.Length != 5)
            Debug.LogError("Invalid amount of parametersPerLevel");
        
        meteorStormVortex.SetActive(false);
        meteorStormVortex.transform.parent = null;
        
        vortexMaterial = vortexMesh.renderer.material;
        
        LightningPool.Instance.characterBaseTint = weatherColor;
    }
    
    public override bool CanBeStarted()
    {
        if (!LevelStartPreferences.Initialized && EditorLevelStartPreference.Instance && EditorLevelStartPreference.Instance.disableLightningWeather)
            return false;

        if (TrackManager.Instance.InsidePortal || TrackManager.Instance.TutorialActive)
        {
            return false;
        }

        return true;
    }
    
    protected override void OnStartWeather()
    {
        // Levels at or beyond the array length use the last entry, so level 7 with five entries
        // uses index 4.
        if(level < parametersPerLevel.Length)
            parameters = parametersPerLevel[level];
        else
            parameters = parametersPerLevel[parametersPerLevel.Length - 1];
        
        if(QualityManager.HasWeatherParticles())
			CameraWeatherEffects.Instance.snowfall.rainfall.enableEmission = true;
        
        nextLightningTime = Random.Range(parameters.minTimeBetweenLightnings, parameters.maxTimeBetweenLightnings);
        nextThunderSoundTime = Random.Range(thunderSoundMinTime, thunderSoundMaxTime);
        
		LightingManager.Instance.TintSceneTowards(weatherColor, skyColor, weatherColor, weatherColorTransitionTime);
        
        if(QualityManager.IsAtLeastQuality(Quality.STANDARD))
        {
            Vector3 direction = Camera.main.transform.forward;
            direction.y = 0;
            
            meteorStormVortex.SetActive(true);
            // The vortex is placed 600 units ahead along the camera's horizontal facing and 250
            // units up, with alpha 0 so it starts invisible.
            meteorStormVortex.transform.position = Camera.main.transform.position + direction * 600 + Vector3.up * 250;
            meteorStormVortex.transform.rotation = Quaternion.Euler(0, -(totalDuration - duration) * 30, 0);
            vortexColor.a = 0;
            vortexMaterial.SetColor("_TintColor", vortexColor);
        }
    }
    
    protected override void OnStopWeather()
    {
        LightningPool.Instance.ReturnAll();

        if (QualityManager.HasWeatherParticles())
			CameraWeatherEffects.Instance.snowfall.rainfall.enableEmission = false;
        
        meteorStormVortex.SetActive(false);
    }
    
    protected override void OnUpdateWeather()
    {
        if(QualityManager.IsAtLeastQuality(Quality.STANDARD))
        {
            // This is the elapsed fraction from 0 to 1. The alpha below follows a triangle that
            // peaks at 1 halfway and is 0 at both ends; for example, 0.25 elapsed gives (0.5 -
            // 0.25) * 2 = 0.5.
            float vortexColorTime = (float) Mathf.Clamp01((totalDuration - duration) / totalDuration);
            
            Vector3 direction = Camera.main.transform.forward;
            direction.y = 0;
            Vector3 newTarget = Camera.main.transform.position + direction * 600 + Vector3.up * 250;
            
            // A 2-second smoothing time makes the vortex lag behind camera turns instead of
            // snapping; vortexVel carries the damping velocity from one frame to the next.
            meteorStormVortex.transform.position = Vector3.SmoothDamp(meteorStormVortex.transform.position, newTarget, ref vortexVel, 2);
            
            meteorStormVortex.transform.rotation = Quaternion.Euler(0, -(totalDuration - duration) * 30, 0);
            vortexColor.a = (0.5f - Mathf.Abs(vortexColorTime - 0.5f)) * 2;
            vortexMaterial.SetColor("_TintColor", vortexColor);
        }

        nextThunderSoundTime -= Time.deltaTime;

        if (nextThunderSoundTime < 0)
        {
            nextThunderSoundTime = Random.Range(thunderSoundMinTime, thunderSoundMaxTime);
        }
        
        // Cosmetic weather keeps the vortex, tint and thunder timer but never spawns bolts.
        if(!cosmetic)
        {
            // Bolts spawn only once the elapsed time (totalDuration - duration) and the remaining
            // duration both exceed weatherColorTransitionTime.
            if(totalDuration - duration > weatherColorTransitionTime && duration > weatherColorTransitionTime)
            {
                nextLightningTime -= Time.deltaTime;
                
                if(nextLightningTime < 0)
                {
                    nextLightningTime = Random.Range(parameters.minTimeBetweenLightnings, parameters.maxTimeBetweenLightnings);
                    AddLightning();
                }
            }
        }
    }
    
    private void AddLightning()
	{
        PlayerAvatar avatar = CharHelper.GetAvatar();
        if(!avatar)
            return;
        
		TrackChunkHitInfo trackHit = avatar.physics.lastChunkBelowHitInfo;
		if(trackHit.chunk != null)
		{
            float distanceRange = parameters.lightningAheadDistanceMax - parameters.lightningAheadDistanceMin;
            // The distance comes from the first quarter of the range and, half the time, is pushed
            // out by another 50-75% of the range. With min 100 and max 300, a bolt lands either
            // 100-150 or 200-300 ahead.
            float distance = Random.Range(parameters.lightningAheadDistanceMin, parameters.lightningAheadDistanceMin + distanceRange * 0.25f);
            
            if(Random.value > 0.5f)
            {
                distance += distanceRange * Random.Range(0.5f, 0.75f);
            }
            
			TrackChunkHitInfo newTrackHit = TrackManager.Instance.CurrentPath.GetChunkAheadInfo(trackHit.chunk, trackHit.waypoint.trackDistanceAbsolute, distance);
			// Chunks with a ceiling or without a floor are skipped, as are portal and tutorial
			// sections, so bolts strike only open track.
			if(newTrackHit.chunk != null && !newTrackHit.chunk.sidewallMeshGenerator.hasCeiling && newTrackHit.chunk.trackMeshGenerator.hasFloor && !TrackManager.Instance.InsidePortal && !TrackManager.Instance.TutorialActive)
			{
                // The lateral offset stays within 70% of the waypoint half-width on either side of
                // the centre.
                Vector3 position = newTrackHit.waypoint.GetTrackPosition(Random.Range(- Random.value * 0.7f * newTrackHit.waypoint.halfWidth, Random.value * 0.7f * newTrackHit.waypoint.halfWidth));

                GameObject lightning = LightningPool.Instance.GetLightning(parameters.lightningMinLife, parameters.lightningMaxLife);
                if(lightning == null)
                    return;

                lightning.transform.position = position;
                lightning.transform.rotation = Quaternion.LookRotation((Vector3.up + Random.insideUnitSphere * 0.2f).normalized);
                Lightning l = lightning.GetComponent<Lightning>();
                l.move = parameters.moveLightning;
                l.moveSpeed = parameters.moveLightningSpeed;

                // The screen flash is skipped only when the avatar is dead from electrocution.
                if (avatar.Alive || avatar.flags.deathType != AvatarDeathType.Electrocuted)
					LightingManager.Instance.enterFlashMode(flashGradient, 0.4f);

                RaycastHit hitInfo;
                // A ray cast from 30 units above, reaching down 60 units, snaps the bolt onto
                // whatever the mask hits; on a miss the bolt keeps its track position.
                if(Physics.Raycast(position + Vector3.up * 30, Vector3.down, out hitInfo, 60, 10241))
                {
                    lightning.transform.position = hitInfo.point;
                }
			}
		}
	}
}
