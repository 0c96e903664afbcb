/*
 * Moves this object along a sequence of path steps by driving a pooled transform borrowed from
 * NpcOnCamera.instance and copying that transform's world position and rotation each frame.
 * PlayHitCamera borrows the transform, resets the step state, loads the first step and starts the
 * "Camera" animation. Update then runs a wait phase and a timed move for each step. After the last
 * step it releases the transform, undoes the left/right count and hands this component back to
 * NpcOnCamera.
 */
using UnityEngine;

public class NpcHitCamera : MonoBehaviour
{

	protected Animator anim;
    private float waitForTime = 0.5f;
    /// <summary>
    /// Time spent in the current step's wait phase. It is reset after every step, so each step
    /// waits its own waitTime before moving.
    /// </summary>
    private float mCurWaitTime = 0;

    private float timeCurr = 0;

    private int stepCount;
    private int step = 0;
    private float timeCount = 0.5f;
    private int direct = 0; //1: to right  -1: to left
    private Vector3 mCurRunPos;
    /// <summary>
    /// Parabola terms: height = a*(d-w)^2 + b, where d is the distance travelled. loadStepInfo
    /// recomputes w and a for each parabolic step.
    /// </summary>
    private float a = -1, w = 0, b = 5;
    private TestTransPoolItem item;
    private Transform npcOnCamera;

    private Vector3 oldVec;
    private Vector3 destPos;
    private PathCurve curve;
    private float precent;
    private Vector3 horPos,verPos,verDirection;

	void Awake()
	{
		 anim = GetComponent<Animator>();
	}

    void Update()
    {
        transform.rotation = npcOnCamera.rotation;

        // During the wait this object only follows the pooled transform, which stays put.
        if (mCurWaitTime < waitForTime)
        {
            mCurWaitTime += Time.deltaTime;
            transform.position = npcOnCamera.position;
        }
        else
        {
            timeCurr += Time.deltaTime;

            if ( timeCurr > timeCount )
            {
                // Clamping makes a step's last frame land at percent 1, exactly on destPos.
                timeCurr = timeCount;
            }
            
			if ( step < stepCount )
            {
                switch (curve)
                {
                    case PathCurve.PARABOLA:
                        precent = timeCurr / timeCount;
                        horPos = Vector3.Lerp(oldVec, destPos, precent);
                        float dis = (horPos - oldVec).sqrMagnitude;
                        dis = Mathf.Sqrt(dis);
                        // Example: a step 4 units long gives w=2 and a=-5/4. Height is then 0 at
                        // d=0, 5 at d=2 and 0 at d=4.
                        float yy = a * (dis - w) * (dis - w) + b;
                        verPos = yy * verDirection;
                        mCurRunPos = horPos + verPos;
                        break;
                    default:
                        mCurRunPos = Vector3.Lerp(oldVec, destPos, timeCurr / timeCount);
                        break;
                }
            }
            else
            {
                // All steps are done: free the pooled transform and the side count before
                // returning this component.
                RestHitCamera();
                NpcOnCamera.instance.ReturnItem( this );
                return;
            }
			
            if ( timeCurr >= timeCount )
            {
                timeCurr = 0;

                mCurWaitTime = 0;
				
				step++;
				loadStepInfo();
            }

            npcOnCamera.localPosition = mCurRunPos;

            transform.position = npcOnCamera.position;
        }		
	}

    public void PlayHitCamera()
    {
        // npcOnCamera is assigned only here, so Update depends on this call having happened first.
        item = NpcOnCamera.instance.getValiableTestTrans();
        npcOnCamera = item.trans;

        transform.rotation = npcOnCamera.rotation;
        npcOnCamera.position = transform.position;

        timeCurr = 0;

        stepCount = NpcOnCamera.instance.paths.Length;

        step = 0;
        mCurWaitTime = 0;

        loadStepInfo();

        PlayCamera();
    }

	
	private void loadStepInfo()
	{
        // Past the last step, the previous step's data is kept and Update releases on the next
        // frame.
        if (!(step < stepCount))
            return;

        oldVec = npcOnCamera.localPosition;
		NpcPath path = NpcOnCamera.instance.paths[step];
		destPos = path.pos;
		waitForTime = path.waitTime;
		timeCount = path.timeCount;
        curve = path.curve;

        //如果初始方向未置，则计算方向
        if (direct == 0)
        {
            // Balances the two sides: go right if only the left is occupied, left if only the
            // right is, otherwise pick randomly.
            if (NpcOnCamera.instance.leftCount > 0 && NpcOnCamera.instance.rightCount <= 0)
            {
                NpcOnCamera.instance.rightCount++;
                direct = 1;
            }
            else if (NpcOnCamera.instance.leftCount <= 0 && NpcOnCamera.instance.rightCount > 0)
            {
                direct = -1;
                NpcOnCamera.instance.leftCount++;
            }
            else
            {
                if (Random.Range(0, 2) == 0)
                {
                    direct = 1;
                    NpcOnCamera.instance.rightCount++;
                }
                else
                {
                    NpcOnCamera.instance.leftCount++;
                    direct = -1;
                }
            }
            // Flips the sprite horizontally for left-going runs. RestHitCamera restores the scale
            // to one.
            if (direct == -1)
            {
                if(transform.localScale.x>0)
                {
                    Vector3 temp = transform.localScale;
                    temp.x *= -1;
                    transform.localScale = temp;
                }
            }

        }
        if (direct == 1)
        {
            // direct persists until RestHitCamera, so every step of a right-going run mirrors its
            // x.
            destPos.x *= -1;
        }

        if (curve == PathCurve.PARABOLA)
        {
            w = Mathf.Sqrt((destPos - oldVec).sqrMagnitude) / 2;
            Vector3 temp = (destPos - oldVec).normalized;
            if (temp.z > 0)
            {
                verDirection = new Vector3(-temp.x, 1, temp.z);
            }
            else
            {
                verDirection = new Vector3(temp.x, 1, -temp.z);
            }
            verDirection.Normalize();

            // Makes the height return to 0 when d equals 2w, the full step length.
            a = -b / (w * w);
        }
	}


    private void RestHitCamera()
    {
        if (item != null)
        {
            NpcOnCamera.instance.releaseTest(item.index);
            if (direct == -1)
            {
                NpcOnCamera.instance.leftCount--;
            }
            else if (direct == 1)
            {
                NpcOnCamera.instance.rightCount--;
            }
        }
        // Clearing direct makes the next PlayHitCamera choose a side again.
        direct = 0;
        transform.localScale = Vector3.one;
    }

    private void PlayCamera()
    {
        anim.Play("Camera");
    }

}
