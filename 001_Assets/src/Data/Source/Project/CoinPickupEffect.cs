/*
 * Restarts a particle burst on each pickup and enlarges it for quick runs of pickups. The run
 * resets after more than one second without a pickup.
 */
using UnityEngine;

public class CoinPickupEffect : MonoBehaviour
{
	public ParticleSystem particles;

	public float baseSize = 2f;

	public float multiplierPerCoin = 0.5f;

	public int maxCoins = 10;

	private int counter;

	private float timeCounter;

	public void Update()
	{
		if (counter > 0)
		{
			timeCounter += Time.deltaTime;
			if (timeCounter > 1f)
			{
				counter = 0;
				timeCounter = 0f;
			}
		}
	}

	public void OnItemPickUp()
	{
		particles.Stop();
		particles.Clear();
		particles.Play();
		// With the default values, sizes go 2, 2.5, 3 and so on, capped at 7 from the eleventh
		// pickup.
		particles.startSize = baseSize + Mathf.Clamp((float)counter * multiplierPerCoin, 0f, (float)((float)maxCoins * multiplierPerCoin));
		counter++;
		timeCounter = 0f;
	}
}
