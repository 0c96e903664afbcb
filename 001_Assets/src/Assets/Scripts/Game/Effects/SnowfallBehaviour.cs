/*
 * Carries weather particles along behind a parent that it leaves at start, and emits snowfall only
 * under open sky.
 */
using UnityEngine;

public class SnowfallBehaviour : MonoBehaviour {
	public ParticleSystem	snowfall;
	public ParticleSystem	ashes;
	public ParticleSystem	rainfall;

	private Vector3 velocity;

	public Transform parentTransform;

	// Use this for initialization
	void Start () {
		parentTransform = transform.parent;
		
		// Detached so SmoothDamp can trail the stored parent over about 0.1 s instead of moving
		// rigidly with it.
		transform.parent = null;

		// When weather particles are allowed, ash and rain stay active with emission off;
		// otherwise their objects are disabled.
		if(QualityManager.HasWeatherParticles())
		{
			ashes.enableEmission = false;
			rainfall.enableEmission = false;
		}
		else
		{
			ashes.gameObject.SetActive(false);
			rainfall.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		Avatar avatar = CharHelper.GetAvatar ();
		if(!avatar) return;

		transform.position = Vector3.SmoothDamp(transform.position, parentTransform.position, ref velocity, 0.1f);
		
		if (avatar.Alive) transform.rotation = Quaternion.Slerp (transform.rotation, parentTransform.rotation, 0.1f);

		// Snow needs a chunk below with no ceiling and no big-cave extra sidewall, no portal, and
		// no active weather when weather particles are on.
		if (avatar.physics.lastChunkBelowHitInfo.chunk != null 
		    && !avatar.physics.lastChunkBelowHitInfo.chunk.sidewallMeshGenerator.hasCeiling 
			&& (avatar.physics.lastChunkBelowHitInfo.chunk.extraSidewallMeshGenerator == null || avatar.physics.lastChunkBelowHitInfo.chunk.extraSidewallMeshGenerator.type != ExtraSidewallMeshGeneratorType.BigCave)
		    && !TrackManager.Instance.InsidePortal
		    && (!QualityManager.HasWeatherParticles() || WeatherManager.Instance.ActiveWeather == null))
		{
			snowfall.enableEmission = true;
		}
		else
		{
			snowfall.enableEmission = false;
		}
	}
}
