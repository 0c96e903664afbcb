using UnityEngine;

// Trigger that starts the cinematic camera of an ItemCinematicCamera: when the player enters it, with the item's
// probability, the CameraLookingPlayer turns on with the item's time scale and the DeactivationTrigger starts
// counting its timeout.
public class ActivationTrigger : MonoBehaviour
{
	private CameraLookingPlayer camLookingPlayer;
	private float probability;
	private float timeScale = 1.0f;
	private DeactivationTrigger deactivationTrigger;
	
	public void SetCameraLookingPlayer(CameraLookingPlayer camLookingPlayer, float probability, float timeScale, DeactivationTrigger deactivationTrigger)
	{
		this.camLookingPlayer = camLookingPlayer;
		this.probability = probability;
		this.timeScale = timeScale;
		this.deactivationTrigger = deactivationTrigger;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(camLookingPlayer == null || camLookingPlayer.Active)
			return;
		
		if(other.GetComponent<PlayerAvatar>() == null)
			return;
		
		if(probability <= 0 || Random.value > probability)
			return;
		
		camLookingPlayer.Activate(timeScale);
		
		if(deactivationTrigger != null)
			deactivationTrigger.StartTimeout();
	}
}
