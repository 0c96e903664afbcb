using UnityEngine;

// Cinematic camera of an ItemCinematicCamera: a camera placed by the track (drawn above the game camera) that,
// while active, keeps looking at the player with time slowed down. ActivationTrigger turns it on,
// DeactivationTrigger turns it off and gives the time scale back.
public class CameraLookingPlayer : MonoBehaviour
{
	public Camera cinematicCamera;
	
	private bool active;
	private float previousTimeScale = 1.0f;
	
	public bool Active { get { return active; } }
	
	public void Awake()
	{
		if(cinematicCamera == null)
			cinematicCamera = GetComponentInChildren<Camera>();
		
		if(cinematicCamera != null)
			cinematicCamera.enabled = false;
	}
	
	public void Activate(float timeScale)
	{
		if(active || cinematicCamera == null)
			return;
		
		active = true;
		previousTimeScale = Time.timeScale;
		Time.timeScale = timeScale;
		cinematicCamera.enabled = true;
		LookAtPlayer();
	}
	
	public void Deactivate()
	{
		if(!active)
			return;
		
		active = false;
		Time.timeScale = previousTimeScale;
		cinematicCamera.enabled = false;
	}
	
	public void LateUpdate()
	{
		if(active)
			LookAtPlayer();
	}
	
	// the item goes back to its pool while the camera is on
	public void OnDisable()
	{
		Deactivate();
	}
	
	private void LookAtPlayer()
	{
		PlayerAvatar avatar = CharHelper.GetAvatar();
		if(avatar)
			cinematicCamera.transform.LookAt(avatar.trans.position);
	}
}
