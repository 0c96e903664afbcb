/*
 * Connects a CameraLookingPlayer on this object to its child activation and deactivation triggers.
 * The activation trigger receives the serialized probability, time scale and deactivation trigger,
 * and the deactivation trigger receives the timeout. Because DISABLE_CINEMATIC_CAMERA is true, the
 * activation trigger's GameObject is switched off right after it is configured. Avatar hits have
 * no effect.
 */
using UnityEngine;

public class ItemCinematicCamera : BaseItem
{
	private const bool DISABLE_CINEMATIC_CAMERA = true;

	[DataSerializable]
	private float probability = 1.0f;
	[DataSerializable]
	private float timeScale = 0.5f;
	[DataSerializable]
	private float timeout = 3.0f;
		
	private CameraLookingPlayer camLookingPlayer;
	private ActivationTrigger activationTrigger;
	private DeactivationTrigger deactivationTrigger;

	/// <summary>
	/// Caches the components that OnInit needs. Either trigger may be absent, and OnInit checks
	/// each one for null.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		camLookingPlayer	= GetComponent<CameraLookingPlayer>();
		activationTrigger	= GetComponentInChildren<ActivationTrigger>();
		deactivationTrigger = GetComponentInChildren<DeactivationTrigger>();
	}

	protected override void OnInit()
	{
		base.OnInit();
		
		if(activationTrigger != null)
		{
			activationTrigger.SetCameraLookingPlayer(camLookingPlayer, probability, timeScale, deactivationTrigger);
			
			// Intentionally disabling cinematic camera, we still use it for triggers system and as an
			// object, because we'll implement this feature in the editor for track pieces.
			if (DISABLE_CINEMATIC_CAMERA)
			{
				activationTrigger.gameObject.SetActive(false);
			}
		}

		if(deactivationTrigger != null)
			deactivationTrigger.SetCameraLookingPlayer(camLookingPlayer, timeout);
	}
	
	/// <summary>
	/// Restores the same values as the field initializers.
	/// </summary>
	public override void LoadDefaultParameters()
	{
		probability = 1.0f;
		timeScale = 0.5f;
		timeout = 3.0f;
	}

	/// <summary>
	/// The keys carry a "cinCam" prefix, and these three values are the only ones written.
	/// </summary>
	public override void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("cinCamProbability", ref probability);
		dataSerializer.Serialize("cinCamTimeScale", ref timeScale);
		dataSerializer.Serialize("cinCamTimeout", ref timeout);
	}

	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		return;
	}
}
