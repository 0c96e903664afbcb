/*
 * Moves a menu character around its starting position, trailing a target's X, and drives the
 * Animator's "ready" and "strike" bools on a random timer. Each frame it eases a sideways offset
 * and a forward distance, adds a small sine sway, and dips the height while crossing between front
 * and back. Once StartEnter is called, nothing here turns following back on.
 */
using UnityEngine;

public class MainMenuGrimmy : MonoBehaviour
{
    public static MainMenuGrimmy instance;

    public Transform target;

    [HideInInspector]
    public bool readyToStrike = false;

    [HideInInspector]
    public bool strike = false;

    private float offset = 0;
    private float offsetVel = 0;

    private float frontDistance = 0;
    private float frontVel = 0;

    private float nextReadyTime = 0;
    private float nextStrikeTime = 0;
    private float timeCounter = 0;

    private bool isFollow = true;

    private Animator anim;
    private Vector3 originalOffset;

    void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        originalOffset = transform.position;

        anim = gameObject.GetComponent<Animator>();
    }

    public void StartEnter()
    {
        isFollow = false;
    }

    public void Update()
    {
        if (isFollow && target && anim)
        {
            timeCounter += Time.deltaTime;

            // Both times start at 0, so the first frame passes both checks. A cycle then holds
            // strike true for 10 to 20 seconds, followed by a ready window of 1 to 5 seconds.
            if (timeCounter > nextReadyTime)
            {
                readyToStrike = true;
                strike = false;

                if (timeCounter > nextReadyTime + nextStrikeTime)
                {
                    timeCounter = 0;
                    nextReadyTime = Random.value * 10 + 10;
                    nextStrikeTime = Random.value * 4 + 1;
                    strike = true;
                    readyToStrike = false;
                }
            }

            frontDistance = MathUtils.SmoothDamp(frontDistance, readyToStrike ? -6f : 6f, ref frontVel, 0.3f);
            offset = MathUtils.SmoothDamp(offset, (target.position.x - (originalOffset.x + offset)) * 2, ref offsetVel, 0.5f);

            float subOffset = Mathf.Sin(Time.time * 5) * 0.5f;

            // The height term (frontDistance/6)²·2−2 is 0 at ±6 and −2 at 0, so the body sinks by
            // 2 midway between the back and front positions.
            transform.position = originalOffset + Vector3.right * (offset + subOffset) + Vector3.forward * frontDistance + Vector3.up * ((Mathf.Pow((frontDistance / 6f), 2) * 2) - 2);

            anim.SetBool("strike", strike);
            anim.SetBool("ready", readyToStrike);
        }
    }
}
