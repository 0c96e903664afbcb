/*
 * Makes a meteor explode once when activated: it hides the meteor object, turns off every
 * activating collider and plays the explosion particles, and OnItemActivableReset undoes those
 * steps. While not paused and with animated set, it also pulses the meteor's scale along
 * scaleAnimation, faster the closer the player is.
 */
using UnityEngine;

public class ItemTrapMeteor : ItemActivable
{
    public ParticleSystem explosionParticleSystem;
    public GameObject meteor;
    public Transform meteorTransform;
    public AnimationCurve scaleAnimation;
    public float scaleAnimationLength = 1;
    public float trapAwarenessDistance = 100;
    public bool animated = false;

    private bool exploded;
    private Vector3 originalScale;
    private float timeCounter = 0f;
    private PlayerAvatar player;

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnInit()
    {
        base.OnInit();

        // Base scale captured at init; the pulse adds to it instead of compounding.
        originalScale = meteor.transform.localScale;
        player = CharHelper.GetAvatar();
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivableUpdate()
    {
        if (PauseManager.Pause)
            return;

        if (!player) return;

        if (animated)
        {
            float distance = Vector3.Distance(player.trans.position, this.transform.position);
            // With trapAwarenessDistance 100 and the player 25 away this is 0.75; at 100 or more
            // it is 0 and the pulse stops advancing.
            float normalizedDistance = 1 - Mathf.Clamp01(distance / trapAwarenessDistance);
        
            // At 0.75 the counter advances 1.5 seconds of curve per real second.
            timeCounter += Time.deltaTime * normalizedDistance * 2;
            // Wraps to zero after passing the length, so the curve plays as a loop.
            if (timeCounter > scaleAnimationLength) timeCounter = 0f;

            float value = timeCounter / scaleAnimationLength;
            
            float animationValue = scaleAnimation.Evaluate(value);

            // The pulse grows the meteor twice as much on y as on x and z.
            meteorTransform.localScale = originalScale + new Vector3(0.5f, 1.0f, 0.5f) * animationValue;
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivated()
    {
        Explode();
    }

    // ////////////////////////////////////////////////////////////////////////
    private void Explode()
    {
        // The exploded flag makes repeated activations do nothing until reset.
        if (!exploded)
        {
            exploded = true;

            for (int i = 0; i < activatingColliders.Length; i++)
                activatingColliders[i].enabled = false;

            meteor.SetActive(false);
            explosionParticleSystem.Play();
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivableReset()
    {
        exploded = false;

        for (int i = 0; i < activatingColliders.Length; i++)
            activatingColliders[i].enabled = true;

        meteor.SetActive(true);
    }
}
