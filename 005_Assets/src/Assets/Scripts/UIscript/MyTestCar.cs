/*
 * Moves this object every frame from keyboard input. W and S change the speed by one step, and the
 * speed is clamped to the maximum for the index. A and D add a sideways push whose size is the
 * speed times the control coefficient. The heading is then worked out again from how far the
 * object actually moved since the last frame. Reset puts the speed, heading and turn state back to
 * their start values, and Update drives the car using carIndex.
 */
using UnityEngine;

public class MyTestCar : MonoBehaviour {
    public float[] carAddSpeedValue;//加速值
    public float[] carControlMu;//横向控制系数
    public float[] carMaxSpeed;//最大速度
    public float initCarControlMu;//初始控制摩擦系数
    public float tempControlMu;//开启前输特定按键时设定的摩擦系数
    public float carSpeed;
    public int carIndex ;//车的下标
    public Vector3 initPosition;//初始位置
    public Vector3 prePosition;//控制前位置
    
    public Vector3 speedDirction;//车速的方向
    public Vector3 preSpeedDirction;//控制前速度方向
    public Vector3 carTurnSpeedDirction;//车转弯的方向
    public float curTurnTime;//当前车转弯持续时间

    public void Reset()
    {
        //现有的属性都会清零
        carSpeed = 0f;
        prePosition = initPosition;
        speedDirction = Vector3.forward;
        carTurnSpeedDirction = Vector3.zero;
        // This is the only place initCarControlMu gets a value. NextCarPosition writes it back
        // into carControlMu[index] at the end of every frame, which undoes any override made by
        // holding Q.
        initCarControlMu = carControlMu[carIndex];
        preSpeedDirction = Vector3.forward;
        curTurnTime = 0f;
    }

    /// <summary>
    /// 控制 对应车 移动
    /// </summary>
    /// <param name="index"></param>
    public void NextCarPosition(int index)
    {
        //位置控制比较容易控制大小方向变化，采用每次加上一个增量，来解决位置计算问题
        if (Input.GetKeyDown(KeyCode.W))
            carSpeed += carAddSpeedValue[index];
        else if (Input.GetKeyDown(KeyCode.S))
            carSpeed -= carAddSpeedValue[index];

        // Holding Q swaps in tempControlMu for this frame only. The value is restored when
        // NextCarPosition ends, so releasing Q needs no separate restore.
        if (Input.GetKey(KeyCode.Q))
            carControlMu[index] = tempControlMu;

        // The speed stays between zero and the per-car maximum. With a maximum of 10, a speed of
        // 12 becomes 10, and pressing S at speed 0 leaves it at 0.
        carSpeed = Mathf.Clamp(carSpeed, 0f, carMaxSpeed[index]);

        preSpeedDirction = speedDirction;

        //主要方向的计算
        transform.position +=  carSpeed * speedDirction * Time.deltaTime;

        //转弯方向的计算
        if (Input.GetKey(KeyCode.A))
        {
            // This is the heading turned a quarter turn in the XZ plane. A heading of (0,0,1)
            // gives (-1,0,0); D's branch gives (1,0,0) instead.
            carTurnSpeedDirction = Vector3.Normalize(new Vector3(-speedDirction.z, 0f, speedDirction.x));
            curTurnTime += Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            //向右转弯旋转方向为 法向方向的负方向
            carTurnSpeedDirction = Vector3.Normalize(new Vector3(speedDirction.z, 0f, -speedDirction.x));
            curTurnTime += Time.deltaTime;
        }
        else
        {
            // When neither turn key is held, the sideways push is zero and the turn timer starts
            // again from 0.
            carTurnSpeedDirction = Vector3.zero;
            curTurnTime = 0f;
        }

        //带转向计算的位置
        float carTrunSpeed = carSpeed * carControlMu[index];
        // The sideways offset is added on top of the forward move. The next heading is the
        // normalised total move since prePosition, so turning bends the path bit by bit. When the
        // speed is 0 the old heading is kept, because there is no movement to normalise.
        transform.position += carTrunSpeed * Time.deltaTime * carTurnSpeedDirction;
        //重新赋值速度方向
        if(carSpeed>0f)
        speedDirction = Vector3.Normalize(transform.position - prePosition);//现在的行驶方向
        //保存现在的位置，下次计算新的行驶方向
        prePosition = transform.position;

        //清零
        carControlMu[index] = initCarControlMu;
    }

    public void CarModelTrun(int index)
    {
    }

	// Update is called once per frame
	void Update () {
        NextCarPosition(carIndex);
        CarModelTrun(carIndex);
	}
}
