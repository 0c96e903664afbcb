/*
 * Starts and stops the magnet effect. The object stays hidden until PlayEffect activates it and
 * restarts its line particles.
 */
using UnityEngine;

public class MagnetParticleEffect : MonoBehaviour
{
	public static float MAGNET_SCALE_MULT = 1.25f;
	public ParticleSystem lines;
	public ParticleSystem circles;
	
	private bool isPlaying = false;
	
	public void Start()
	{
		gameObject.SetActive(false);	
	}
	
	public void PlayEffect()
	{
		// The isPlaying flag makes repeat calls do nothing until StopEffect runs.
		if(!isPlaying)
		{
			float s = 4.0f;
			isPlaying = true;
			lines.Stop();
			lines.Clear();
			lines.Play();		
			circles.startSize = s * MAGNET_SCALE_MULT;
			gameObject.SetActive(true);
			
		}
	}
	
	public void StopEffect()
	{
		if(isPlaying)
		{
			isPlaying = false;
			lines.Stop();
			lines.Clear();
			gameObject.SetActive(false);
		}	
	}
}
