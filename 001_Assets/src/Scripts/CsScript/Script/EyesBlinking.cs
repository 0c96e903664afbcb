/*
 * Blinks by swapping two renderers: the open one shows for a random time between OpenEyesMinTimer
 * and OpenEyesMaxTimer, then the closed one for ClosedEyesTimer, and back again.
 */
using UnityEngine;

public class EyesBlinking : MonoBehaviour
{
    public float OpenEyesMinTimer = 0.5f;
	public float OpenEyesMaxTimer = 2f;
	public float ClosedEyesTimer = 0.1f;
    public UnityEngine.Renderer OpenEyes;
    public UnityEngine.Renderer ClosedEyes;

	private float timeToBlink = 0;
    private bool openedState = true;

    void Awake()
    {
        timeToBlink = Random.Range(OpenEyesMinTimer, OpenEyesMaxTimer);
        OpenEyes.enabled = true;
        ClosedEyes.enabled = false;
    }

    void Update()
    {
        if (openedState)
        {
            timeToBlink -= Time.deltaTime;
			if (timeToBlink <= 0)
            {
                openedState = false;
                OpenEyes.enabled = false;
                ClosedEyes.enabled = true;
				// The timer is reset rather than added to, so any overshoot from a long frame is
				// dropped and the next phase runs its full length.
				timeToBlink = ClosedEyesTimer;
            }
        }
        else
        {
            timeToBlink -= Time.deltaTime;
            if (timeToBlink <= 0)
            {
                openedState = true;
				OpenEyes.enabled = true;
                ClosedEyes.enabled = false;
                timeToBlink = Random.Range(OpenEyesMinTimer, OpenEyesMaxTimer);
            }
        }
    }
}
