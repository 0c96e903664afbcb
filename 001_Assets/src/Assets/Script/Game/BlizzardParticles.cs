using UnityEngine;

// Snow storm particles of the weather camera (CameraWeatherEffects.blizzard): they emit while the active weather
// is a blizzard and the quality has weather particles, like SnowfallBehaviour does for the snowfall.
public class BlizzardParticles : MonoBehaviour
{
    public ParticleSystem[] particles = new ParticleSystem[0];

    private bool emitting = true;

    void Start()
    {
        SetEmission(false);
    }

    void Update()
    {
        SetEmission(QualityManager.HasWeatherParticles()
            && WeatherManager.IsInitialized()
            && WeatherManager.Instance.ActiveWeatherType == WeatherType.Blizzard);
    }

    private void SetEmission(bool val)
    {
        if (val == emitting)
            return;

        emitting = val;
        for (int i = 0; i < particles.Length; i++)
            particles[i].enableEmission = val;
    }
}
