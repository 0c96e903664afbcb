/*
 * Sways the main-menu character side to side in a randomized loop and, once StopMove is called,
 * eases it back to the parent's origin and freezes it. Each frame Update runs either UpdateLoop or
 * UpdateReset. The loop waits until an Animator is borrowed from MainMenuPlayer.instance. It then
 * drives local position, yaw and the Animator's "trackRotation" float from one phase counter.
 */
using UnityEngine;

public class MainMenuPlayerMove : MonoBehaviour
{
    public static MainMenuPlayerMove instance;
    public float maxDisplacement = 3f;

    public float maxOffset = 1.5f;

    public Animator playerAnim;

    /// <summary>
    /// Each animated quantity keeps a current value, a target and a velocity passed by ref to
    /// MathUtils.SmoothDamp, so targets picked at a cycle end are approached gradually.
    /// </summary>
    private float amplitude = 1f;

    private float amplitudeTarget = 1f;

    private float amplitudeVelocity = 0f;

    private float timeMultiplier = 1f;

    private float timeMultiplierTarget = 6f;

    private float timeMultiplierVelocity = 0f;

    private float offset = 0f;

    private float offsetTarget = 0f;

    private float offsetVelocity = 0f;

    private float timeCounter = 0f;

    private int cycles = 0;

    /// <summary>
    /// The reset lasts 1 / resetTimeMultiplier seconds, so a value of 2 gives 0.5 s.
    /// </summary>
    public float resetTimeMultiplier = 1;
    private float resetTime = 0;
    private Quaternion startRotate;
    private Vector3 startPostion;
    private bool isStartStop = false;
    private bool isStop = false;
    void Awake()
    {
        instance = this;
    }

    public void StopMove()
    {
        isStartStop = true;
        startPostion = transform.localPosition;
        startRotate = transform.localRotation;
    }

    public void Update()
    {
        if (isStop)
            return;
        if (isStartStop)
        {
            UpdateReset();
        }
        else
        {
            UpdateLoop();
        }
    }

    public void UpdateReset()
    {
        resetTime += Time.deltaTime * resetTimeMultiplier;
        if (resetTime >= 1)
        {
            isStop = true;
        }
        // Slerp clamps t, so the frame that pushes resetTime past 1 still lands exactly on zero
        // and identity before isStop ends all updates.
        transform.localPosition = Vector3.Slerp(startPostion,Vector3.zero,resetTime);
        transform.localRotation = Quaternion.Slerp(startRotate, Quaternion.identity, resetTime);
    }
    public void UpdateLoop()
    {

        if (playerAnim == false)
        {
            if (MainMenuPlayer.instance.playerAnim != null)
            {
                playerAnim = MainMenuPlayer.instance.playerAnim;
            }

            return;
        }
        else
        {
            timeCounter += Time.deltaTime * timeMultiplier;

            if (timeCounter > 2f * 3.14159f)
            {
                cycles++;
                timeCounter = 0f;
                timeMultiplierTarget = UnityEngine.Random.value * 6f + 1f;
                // A faster sway gets a smaller swing: target speed 4.5, random 0.5 and
                // maxDisplacement 3 give (1.5 + 1) * (1 - 4.5/7) ≈ 0.89.
                amplitudeTarget = (UnityEngine.Random.value * maxDisplacement + 1f) * (1f - timeMultiplierTarget / 7f);

                if (cycles % 5 == 0)
                    offsetTarget = (UnityEngine.Random.value - 0.5f) * maxOffset;
            }

            timeMultiplier = MathUtils.SmoothDamp(timeMultiplier, timeMultiplierTarget, ref timeMultiplierVelocity, 0.35f);

            offset = MathUtils.SmoothDamp(offset, offsetTarget, ref offsetVelocity, 3f);

            amplitude = MathUtils.SmoothDamp(amplitude, amplitudeTarget, ref amplitudeVelocity, 0.32f);

            float input = Mathf.Sin(timeCounter);

            float num2 = Mathf.Sin(timeCounter + 0.125f * 3.14159f * timeMultiplier);

            float num3 = Mathf.Cos(timeCounter + 0.125f * 3.14159f * timeMultiplier);

            transform.localPosition = Vector3.right * (input * (2f / 10f) * amplitude + offset);

            transform.localRotation = Quaternion.Euler(Vector3.up * num2 * 12f * amplitude);

            playerAnim.SetFloat("trackRotation", num3 * amplitude * 15f);
        }
    }

}
