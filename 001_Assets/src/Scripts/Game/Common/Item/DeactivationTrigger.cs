using UnityEngine;

// Trigger that ends the cinematic camera of an ItemCinematicCamera: when the player enters it, or timeout
// seconds (real time, the game time runs slowed down) after the camera was turned on, the CameraLookingPlayer
// turns off.
public class DeactivationTrigger : MonoBehaviour
{
	private CameraLookingPlayer camLookingPlayer;
	private float timeout;
	private float deactivationTime = -1.0f;
	
	public void SetCameraLookingPlayer(CameraLookingPlayer camLookingPlayer, float timeout)
	{
		this.camLookingPlayer = camLookingPlayer;
		this.timeout = timeout;
		deactivationTime = -1.0f;
	}
	
	// called by ActivationTrigger when it turns the camera on
	public void StartTimeout()
	{
		deactivationTime = Time.realtimeSinceStartup + timeout;
	}
	
	public void Update()
	{
		if(deactivationTime >= 0 && Time.realtimeSinceStartup >= deactivationTime)
			Deactivate();
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<PlayerAvatar>() != null)
			Deactivate();
	}
	
	private void Deactivate()
	{
		deactivationTime = -1.0f;
		if(camLookingPlayer != null)
			camLookingPlayer.Deactivate();
	}
}
