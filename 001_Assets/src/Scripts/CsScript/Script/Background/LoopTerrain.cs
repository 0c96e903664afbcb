/*
 * Spins a ring of road segments about their local X axes, spacing them rotationSingle degrees
 * apart and moving the front segment to the back each time the shared angle passes rotationStart.
 * After SetEnterStart, the next wrap appends playerRoad instead, eases the angle to rotationStop
 * along rotationSpeedCurve, and then hides the other segments. GotoStop jumps straight to that end
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopTerrain : MonoBehaviour {
    public float rotationSpeed = 22;
	public float rotationStart = 0f;
	public float rotationSingle = 22;
	public float rotationStop = 10;
	public float enterTimeTotal = 1;
	private float enterTimeCurr = 0;
	public AnimationCurve rotationSpeedCurve;
	public Transform playerRoad;
	public float angleEnterStart = 0;
	
	/// <summary>
	/// Order matters: the last element is rotated by angle itself and each earlier one by one more
	/// rotationSingle. With 3 segments, angle 5 and rotationSingle 22, they sit at 49, 27 and 5
	/// degrees.
	/// </summary>
	public List<Transform> segmentsLoop = new List<Transform>();
	public float angle = 0f;
    private RoadState roadState = RoadState.LOOP;

    private enum RoadState
    {
        LOOP = 0,
        ADD_PLAYER = 1,
        ENTER = 2,
        STOP = 3,
    }

    public void Awake()
    {
        angle = rotationStart;
		UpdateRotation();
    }

    public void GotoStop()
    {
        roadState = RoadState.STOP;
        playerRoad.localRotation = Quaternion.identity;
		for (int i = 0; i < segmentsLoop.Count; i++)
		{
			segmentsLoop[i].gameObject.SetActive(false);
		}
        // Activated after the loop, so it ends up visible even if it was already appended to
        // segmentsLoop.
        playerRoad.gameObject.SetActive(true);
    }

    public void Update()
    {
        if (roadState == RoadState.LOOP || roadState == RoadState.ADD_PLAYER)
        {
            UpdateRotation();
        }
        else if (roadState == RoadState.ENTER)
        {
            UpdateEnterRotation();
        }
    }

    public void SetEnterStart()
    {
        roadState = RoadState.ADD_PLAYER;
    }

    public bool GetEnter()
    {
        return roadState == RoadState.ENTER;
    }

    private void UpdateEnterRotation()
    {
        enterTimeCurr += Time.deltaTime;
		angle = Mathf.Lerp(angleEnterStart,
                            rotationStop, 
                            rotationSpeedCurve.Evaluate(enterTimeCurr / enterTimeTotal));
		// Mathf.Lerp clamps its factor, so (with angleEnterStart below rotationStop) the angle
		// reaches rotationStop only once the curve evaluates to 1 or more; until then the state
		// stays ENTER.
		if (angle >= rotationStop)
		{
			angle = rotationStop;
            roadState = RoadState.STOP;
			for (int i = 0; i < segmentsLoop.Count - 1; i++)
			{
				segmentsLoop[i].gameObject.SetActive(false);
			}
		}

		for (int i = segmentsLoop.Count; i > 0; i--)
		{
			segmentsLoop[i - 1].localRotation = Quaternion.Euler(angle + (segmentsLoop.Count - i) * rotationSingle, 0, 0);
		}
		
    }

    private void UpdateRotation()
    {
        angle += rotationSpeed * Time.deltaTime;

        for (int i = segmentsLoop.Count; i > 0; i--)
        {
            segmentsLoop[i - 1].localRotation = Quaternion.Euler(angle + (segmentsLoop.Count - i) * rotationSingle, 0, 0);
        }

        if (roadState != RoadState.ENTER && angle > rotationStart)
        {
            // Stepping back one spacing while moving the first segment to the end leaves every
            // other segment's rotation unchanged. The moved segment jumps by Count times
            // rotationSingle, which gives the same orientation only when that is a multiple of
            // 360.
            angle -= rotationSingle;

            if (roadState == RoadState.ADD_PLAYER)
            {
                angleEnterStart = angle;
                playerRoad.gameObject.SetActive(true);
                segmentsLoop.Add(playerRoad);
                roadState = RoadState.ENTER;
            }
            else
            {
                Transform trans = segmentsLoop[0];
                segmentsLoop.RemoveAt(0);
                segmentsLoop.Add(trans);
            }
        }
    }
}
