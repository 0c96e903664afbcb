using UnityEngine;

/// <summary>
/// An AudioSource placed in the scene that takes its clip and settings from the SoundManager's sound lists:
/// the subclass names the sound id, this sets clip, loop, pan, 3D distances and keeps the volume in step with the
/// music / fx volume settings. Playing it is left to the subclass (audio.Play()).
/// </summary>
public abstract class SMAudioSource : MonoBehaviour
{
    private AudioSource source;
    private SoundProp prop;

    protected virtual void OnEnable()
    {
        source = GetComponent<AudioSource>();
        prop = null;
        ApplySound();
    }

    protected virtual void Update()
    {
        if (prop == null)
        {
            // the scene's sound list may register after this object is enabled
            ApplySound();
        }
        else if (source != null)
        {
            source.volume = SoundManager.Instance.GetVolume(prop);
        }
    }

    private void ApplySound()
    {
        if (source == null)
        {
            return;
        }
        prop = SoundManager.Instance.GetSoundProp(getSndIdInt());
        if (prop == null)
        {
            return;
        }
        source.clip = prop.Clip;
        source.loop = prop.loop;
        source.panStereo = prop.pan;
        source.minDistance = prop.minDistance;
        source.maxDistance = prop.maxDistance;
        source.volume = SoundManager.Instance.GetVolume(prop);
    }

    protected abstract int getSndIdInt();
}
