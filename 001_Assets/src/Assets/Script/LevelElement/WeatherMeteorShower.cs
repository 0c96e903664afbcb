/*
 * Runs the meteor shower weather. On start it picks per-level tuning, tints the scene, enables ash
 * particles and shows a vortex ahead of the camera. Each update drifts, spins and fades the
 * vortex. Outside the opening and closing tint windows, and while the avatar is alive and not
 * crashing, it drops a pooled meteor aimed at a random point on the track ahead. The Weather base
 * class calls these hooks and supplies level, duration, totalDuration and cosmetic.
 */
using UnityEngine;

[System.Serializable]
public class MeteorShowerParametersPerLevel
{
    /// <summary>
    /// Per-level tuning: accuracy is the chance from 0 to 1 that a meteor targets the road rather
    /// than beside it, and the two item flags choose the pooled meteor type.
    /// </summary>
    public bool createMeteorItem;
    public bool meteorItemExplodesWhenPlayerNear;
	public float meteorAheadDistanceMin = 100;
	public float meteorAheadDistanceMax = 300;
	public float minTimeBetweenMeteors = 0.2f;
	public float maxTimeBetweenMeteors = 0.5f;
    public float minMeteorScale = 1.0f;
    public float maxMeteorScale = 3.0f;
    public float accuracy = 1.0f;
}


public class WeatherMeteorShower : Weather
{
    
    public GameObject meteorStormVortex;
    public GameObject vortexMesh;
    public MeteorShowerParametersPerLevel[] parametersPerLevel;
    
	public Color skyColor = Color.red;
	public Color vortexColor = Color.red;
	public Color weatherColor = Color.red;
	public float weatherColorTransitionTime = 1.0f;
    public Color ultraWeatherColor = Color.red;
    
	public float meteorTargetDistance = 200;
    
    
	private float nextMeteorTime;
    
    private MeteorShowerParametersPerLevel parameters;
    private Vector3 vortexVel;
    private Material vortexMaterial;
    
    public void Awake()
    {
        if(parametersPerLevel.Length != 5)
            Debug.LogError("Invalid amount of parametersPerLevel");
        
        meteorStormVortex.SetActive(false);
        meteorStormVortex.transform.parent = null;
        
        // On high-quality shading the sky tint is darkened to 20% and the ultra tint replaces
        // weatherColor; this happens in Awake, before any shower starts.
        if(QualityManager.HasHighQualityShading())
        {
            skyColor *= 0.2f;
            weatherColor = ultraWeatherColor;
        }
        
        vortexMaterial = vortexMesh.renderer.material;
    }

    public override bool CanBeStarted()
    {
        if (!LevelStartPreferences.Initialized && EditorLevelStartPreference.Instance && EditorLevelStartPreference.Instance.disableMeteorWeather)
            return false;

        if (TrackManager.Instance.InsidePortal || TrackManager.Instance.TutorialActive)
        {
            return false;
        }

        return true;
    }
    
    protected override void OnStartWeather()
    {
        // Levels beyond the array length use the last entry.
        if(level < parametersPerLevel.Length)
            parameters = parametersPerLevel[level];
        else
            parameters = parametersPerLevel[parametersPerLevel.Length - 1];
        
        nextMeteorTime = Random.Range(parameters.minTimeBetweenMeteors, parameters.maxTimeBetweenMeteors);
        
        LightingManager.Instance.TintSceneTowards(weatherColor, skyColor, weatherColor, weatherColorTransitionTime);
        
        if(QualityManager.HasWeatherParticles())
			CameraWeatherEffects.Instance.snowfall.ashes.enableEmission = true;
        
        if(QualityManager.IsAtLeastQuality(Quality.STANDARD))
        {
            Vector3 direction = Camera.main.transform.forward;
            direction.y = 0;
            
            meteorStormVortex.SetActive(true);
            meteorStormVortex.transform.position = Camera.main.transform.position + direction * 600 + Vector3.up * 250;
            meteorStormVortex.transform.rotation = Quaternion.Euler(0, -(totalDuration - duration) * 30, 0);
            vortexColor.a = 0;
            vortexMaterial.SetColor("_TintColor", vortexColor);
            Debug.Log("clolr:"+vortexColor.r);
        }
        
    }
    
    protected override void OnStopWeather()
    {
        meteorStormVortex.SetActive(false);

        if(QualityManager.HasWeatherParticles())
			CameraWeatherEffects.Instance.snowfall.ashes.enableEmission = false;
    }
    
    protected override void OnUpdateWeather()
    {
        // The elapsed fraction from 0 to 1 drives a triangular alpha that is 0 at the start and
        // end and 1 halfway; 0.75 elapsed gives (0.5 - 0.25) * 2 = 0.5.
        float vortexColorTime = (float) Mathf.Clamp01((totalDuration - duration) / totalDuration);
        
        if(QualityManager.IsAtLeastQuality(Quality.STANDARD))
        {
            Vector3 direction = Camera.main.transform.forward;
            direction.y = 0;
            Vector3 newTarget = Camera.main.transform.position + direction * 600 + Vector3.up * 250;
            
            meteorStormVortex.transform.position = Vector3.SmoothDamp(meteorStormVortex.transform.position, newTarget, ref vortexVel, 2);
            
            meteorStormVortex.transform.rotation = Quaternion.Euler(0, -(totalDuration - duration) * 30, 0);
            vortexColor.a = (0.5f - Mathf.Abs(vortexColorTime - 0.5f)) * 2;
            vortexMaterial.SetColor("_TintColor", vortexColor);
        }
        
        if(!cosmetic)
        {
            // Meteors fall only once the elapsed time and the remaining duration both exceed
            // weatherColorTransitionTime.
            if(totalDuration - duration > weatherColorTransitionTime && duration > weatherColorTransitionTime)
            {
                nextMeteorTime -= Time.deltaTime;
                
                // While the avatar is dead or crashing, the timer keeps falling below zero without
                // being re-armed, so a meteor fires on the first eligible frame afterwards.
                if (nextMeteorTime < 0 && CharHelper.GetAvatarAlive() && CharHelper.GetAvatarState() != ActionCode.CRASH)
                {
                    nextMeteorTime = Random.Range(parameters.minTimeBetweenMeteors, parameters.maxTimeBetweenMeteors);
                    AddMeteor();
                }
            }
        }
    }
    
    private void AddMeteor()
    {
        PlayerAvatar avatar = CharHelper.GetAvatar();
        TrackChunkHitInfo trackHit = avatar.physics.lastChunkBelowHitInfo;
        if(trackHit.chunk != null)
        {
            // The target is found by walking the current path from the chunk under the avatar by a
            // random distance within the level's min-max range.
            TrackChunkHitInfo newTrackHit = TrackManager.Instance.CurrentPath.GetChunkAheadInfo(trackHit.chunk, trackHit.waypoint.trackDistanceAbsolute, Random.Range(parameters.meteorAheadDistanceMin, parameters.meteorAheadDistanceMax));
            
            if(newTrackHit.chunk != null && !newTrackHit.chunk.sidewallMeshGenerator.hasCeiling && newTrackHit.chunk.trackMeshGenerator.hasFloor && !TrackManager.Instance.InsidePortal && !TrackManager.Instance.TutorialActive)
            {
                Vector3 position;
                
                // Accurate shots land within 70% of the half-width from the centre, and misses
                // land 1.2 to 2 half-widths out on a random side. For example, a half-width of 10
                // puts a miss 12-20 units from the centre.
                if(Random.value < parameters.accuracy)
                {
                    position = newTrackHit.waypoint.GetTrackPosition(Random.Range(- Random.value * 0.7f * newTrackHit.waypoint.halfWidth, Random.value * 0.7f * newTrackHit.waypoint.halfWidth));
                }
                else
                {
                    position = newTrackHit.waypoint.GetTrackPosition(MathUtils.RandomSign() * Random.Range(newTrackHit.waypoint.halfWidth * 1.2f, newTrackHit.waypoint.halfWidth * 2.0f));
                }
                
                float directionSign = MathUtils.RandomSign();
                float distance = meteorTargetDistance;
                
                // The start point lies meteorTargetDistance times a direction halfway between the
                // waypoint normal and the track tangent, which faces forwards or backwards at
                // random; the meteor is then rotated to look at the target.
                Vector3 bulletLocation = position + Vector3.Lerp(newTrackHit.waypoint.tangent * directionSign, newTrackHit.waypoint.normal, 0.5f) * distance;
                Quaternion bulletRotation = Quaternion.LookRotation((position - bulletLocation).normalized);
                
                // If the pool returns nothing, no meteor spawns this time, but the timer has
                // already been re-armed.
                GameObject meteor = MeteorPool.Instance.GetMeteor(GetMeteorType());
                if(meteor == null)
                    return;

                float scale = Random.Range(parameters.minMeteorScale, parameters.maxMeteorScale);
                meteor.transform.position = bulletLocation;
                meteor.transform.rotation = bulletRotation;
                meteor.transform.localScale = new Vector3(scale, scale, scale);
                
                Meteor m = meteor.GetComponent<Meteor>();
                m.targetChunk = newTrackHit.chunk;

                m.createMeteorItem = parameters.createMeteorItem;
                m.meteorItemExplodesWhenPlayerNear = parameters.meteorItemExplodesWhenPlayerNear;
            }
        }
    }

    private int GetMeteorType()
    {
        // Exploding near the player takes precedence over plain item creation, giving type 2, else
        // 1, else 0 for a meteor with no item.
        if (parameters.meteorItemExplodesWhenPlayerNear)
            return 2;

        if (parameters.createMeteorItem)
            return 1;

        return 0;
    }
}
