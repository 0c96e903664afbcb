/*
 * Jetpack variant that cannot fly, shows a green light when attached and destroys itself as soon
 * as it is unequipped; UpdateLights steps it from that green light into red and black blinking.
 */
using UnityEngine;

public class VehicleJetpackBomb : VehicleJetpack 
{
	public GameObject blackLight;
	public GameObject greenLight;
	public GameObject redLight;
	
	public float RedBlinkStartTime = 5;
	public float RedBlinkStartFrequency = 2;
	public float RedBlinkEndFrequency = 10;
	
	private enum State
	{
		Idle,
		Blinking,
		Exploded
	}
	private State	state;
	
	private bool	redLightOn;
	private float	blinkTime;
	
	public override bool CanFly
	{
		get
		{
			return false;
		}
	}
	
	protected override void OnAddedToAvatar()
	{
		state = State.Idle;
		greenLight.SetActive(true);
		blackLight.SetActive(false);
		redLight.SetActive(false);
	}
	
	protected override void OnRemovedFromAvatar()
	{
		
    }
	
	protected override void OnVehicleActivated()
	{
		
	}
	
	protected override void OnVehicleDeactivated()
	{
		
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	private void UpdateLights()
	{
		switch(state)
		{
			case State.Idle:
				greenLight.SetActive(false);
				blackLight.SetActive(true);
				redLight.SetActive(false);
				redLightOn = false;
				state = State.Blinking;
				break;
				
			case State.Blinking:
				blinkTime += Time.deltaTime;
				// Mathf.Lerp clamps its factor to 0..1, so with RedBlinkStartTime 5 the factor is
				// 0, the frequency is 2 and the light toggles every 0.5 seconds.
				float blinkDelta = 1.0f / Mathf.Lerp(RedBlinkStartFrequency, RedBlinkEndFrequency, 1.0f - RedBlinkStartTime);
				if(blinkTime > blinkDelta)
				{
					blinkTime = 0.0f;
					redLightOn = !redLightOn;
					if(redLightOn)
					{
						blackLight.SetActive(false);
						redLight.SetActive(true);
					}
					else
					{
						blackLight.SetActive(true);
						redLight.SetActive(false);
					}
				}
				break;
				
			case State.Exploded:
				break;
		}
	}
	
	public override void Unequip()
	{
		base.Unequip();
		if(gameObject)
		{
			// Destroys right after the base jetpack detach instead of waiting out autoDestroyTime.
			Destroy(gameObject);
		}
	}
}
