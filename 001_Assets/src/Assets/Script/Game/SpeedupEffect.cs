/*
 * Drives a speed-line particle effect from the avatar's engine speed and keeps a static self
 * reference set in Awake. At STANDARD quality the effect starts hidden; at any other quality it is
 * destroyed and the component does nothing. In the versus state, each frame maps speed to a target
 * particle count and moves currCount toward it at countSpeed per second. It then writes the
 * floored count to maxParticles and hides the effect when that count floors to zero. Stop hides
 * the effect for good.
 */
using UnityEngine;
using GameData;

public class SpeedupEffect : MonoBehaviour
{

    public static SpeedupEffect self;
    public float currCount = 20;
    public float maxCount = 100;

    public ParticleSystem effect;

    public float countSpeed = 20;
    public float speedStart = 20;
    public float speedEnd = 80;
    private bool hasEffect = true;

    private bool isStop = false;

	void Awake()
	{
		self = this;

        if (QualityManager.GetQuality() == Quality.STANDARD)
        {
            effect.gameObject.SetActive(false);
        }
        else
        {
            hasEffect = false;
            Destroy(effect.gameObject);
        }
	}
	
		
	void Update()
	{
        if (!hasEffect) { return;}
        if (isStop) { return; }

        if (VersusMgr.instance && VersusMgr.instance.GetState() != VersusState.versus)
        {
            if (effect.gameObject.activeSelf)
            {
                effect.gameObject.SetActive(false);
            }
            return;
        }

		float speed = CharHelper.GetAvatar().physics.GetEngineSpeed();
		speed = Mathf.Clamp(speed, speedStart, speedEnd);
        float targetCount = 0;
        if (speed > speedStart)
        {
            if (speed == speedEnd)
            {
                targetCount = maxCount;
            }
            else
            {
                // This is a linear map; with the defaults, speed 50 gives (50 - 20) / (80 - 20) *
                // 100 = 50 particles, and speeds at or below speedStart give 0.
                targetCount = (speed - speedStart) / (speedEnd - speedStart) * maxCount;
            }

        }

        currCount = Mathf.MoveTowards(currCount, targetCount, countSpeed * Time.deltaTime);

        int currCountInt = Mathf.FloorToInt(currCount);
        if (currCountInt == 0)
        {
            if (effect.gameObject.activeSelf)
            {
                effect.gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            if (!effect.gameObject.activeSelf)
            {
                effect.gameObject.SetActive(true);
            }

            if (effect.maxParticles != currCountInt)
            {
                effect.maxParticles = currCountInt;
            }
        }



	}

    public void Stop()
    {
        isStop = true;

        if (!hasEffect) { return; }

        if (effect.gameObject.activeSelf)
        {
            effect.gameObject.SetActive(false);
        }

    }
}
