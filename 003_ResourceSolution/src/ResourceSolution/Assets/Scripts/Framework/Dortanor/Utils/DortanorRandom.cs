using System;
using UnityEngine;

// Park-Miller 的随机数发送器
public class DortanorRandom {
    /// <summary>
    /// Each step is seed = 16807 * seed mod (2^31-1). A seed of 0 or a multiple of M stays 0
    /// forever.
    /// </summary>
    private const ulong A = 16807;            //值 7^5
    private const ulong M = 2147483647;        //值 2^31-1(a mersenne prime)
    private ulong originalSeed;                //本次的值
    private ulong seed;                        //随机数值

    public DortanorRandom() {
        // The file time is cast to int, so only its low 32 bits seed the generator.
        Init((int)DateTime.Now.ToFileTime());    // 修正时间
    }

    public DortanorRandom(int seed) {
        Init(seed);
    }

    public void Init(int seed) {
        // Reset replays the same sequence from this seed.
        originalSeed = (ulong)seed;
        Reset();
    }

    private ulong NextRandom() {
        seed = A * seed % M;
        return seed;
    }

    public void Reset() {
        seed = originalSeed;
    }

    public int randomSeed {
        get { return (int)NextRandom(); }
    }

    /// <summary>
    //得到0.0到1.0之间的随机数
    /// </summary>
    /// <value>0.0f到1.0f之间.</value>
    public float value {
        get {
            // Dividing by M maps the seed range onto roughly 0 to 1.
            return (float)(NextRandom() / 2147483647.0);// 除以(2^31-1)转换为浮动返回
        }
    }

    /// <summary>
    //  取得范围内的随机数
    /// </summary>
    /// <param name="min">最小.</param>
    /// <param name="max">最大.</param>
    public float Range(float min, float max) {
        return min + value * (max - min);
    }

    /// <summary>
    //  取得范围内的随机数
    /// </summary>
    /// <param name="min">最小.</param>
    /// <param name="max">最大.</param>
    public int Range(int min, int max) {
        // The cast truncates, so max is left out: Range(0, 10) yields 0 through 9 while value
        // stays below 1.
        return min + (int)(value * (max - min));
    }
}
