/*
 * Update copies the control points and measures the curve once at 16 steps per segment, keeping
 * the running length at each step. GetPointAtDistance binary-searches that table to turn a
 * distance into a curve parameter, interpolating linearly inside a step, and GetForward builds on
 * it. Update must run before any query; until then, or with fewer than four points, queries return
 * a control point or the zero vector.
 */
using UnityEngine;

// 铁轨的样条 (Catmull-Rom): 曲线经过 points[1] .. points[n-2], 第一个和最后一个点只决定两端的弯曲
// (所以至少要 4 个点). 距离沿着曲线量 (按弧长取样), RailNew 用它生成铁轨的 mesh, RailParticleEffect 和滑轨动作沿着它走.
public class Spline
{
    private const int SAMPLES_PER_SEGMENT = 16;
    private const float LOOK_AHEAD = 0.01f;     // GetForward 向前看的距离 (总长的比例)

    // 曲线的总长度
    public float lengthTotal = 0f;

    private Vector3[] points = new Vector3[0];
    private int segmentCount = 0;
    // 每个取样点离曲线起点的距离 (segmentCount * SAMPLES_PER_SEGMENT + 1 个)
    private float[] sampleDistances = new float[0];

    public void Update (Vector3[] newPoints)
    {
        // Cloned so that later edits to the caller's array do not move the curve until the next
        // Update.
        points = (Vector3[])newPoints.Clone ();
        segmentCount = Mathf.Max (0, points.Length - 3);
        lengthTotal = 0f;

        if (segmentCount == 0) {
            sampleDistances = new float[0];
            return;
        }

        int sampleCount = segmentCount * SAMPLES_PER_SEGMENT + 1;
        sampleDistances = new float[sampleCount];
        // Parameter 0 evaluates to points[1], so measuring starts there and sampleDistances[0]
        // stays 0.
        Vector3 last = points [1];
        for (int k = 1; k < sampleCount; k++) {
            Vector3 p = GetPointAtParam ((float)k / SAMPLES_PER_SEGMENT);
            lengthTotal += Vector3.Distance (last, p);
            sampleDistances [k] = lengthTotal;
            last = p;
        }
    }

    public Vector3 GetPointAtDistance (float distance)
    {
        int currentPoint;
        return GetPointAtDistance (distance, out currentPoint);
    }

    // 离起点 distance 远的曲线上的点; currentPoint 是这一段起始的路径点 (1 .. n-3)
    public Vector3 GetPointAtDistance (float distance, out int currentPoint)
    {
        if (segmentCount == 0) {
            currentPoint = Mathf.Min (1, points.Length - 1);
            return points.Length > 0 ? points [currentPoint] : Vector3.zero;
        }

        distance = Mathf.Clamp (distance, 0f, lengthTotal);

        // 二分查找 distance 所在的取样区间 [k, k+1]
        int lo = 0;
        int hi = sampleDistances.Length - 1;
        while (hi - lo > 1) {
            int mid = (lo + hi) / 2;
            if (sampleDistances [mid] <= distance)
                lo = mid;
            else
                hi = mid;
        }
        float span = sampleDistances [hi] - sampleDistances [lo];
        // The span is zero when two samples coincide, for example from repeated control points; f
        // is then 0 to avoid dividing by zero.
        float f = span > 0f ? (distance - sampleDistances [lo]) / span : 0f;
        // Example: 5 points give 2 segments and 33 samples; a distance halfway between samples 20
        // and 21 gives param 20.5 / 16 = 1.28, which is in segment 1, so currentPoint is 2.
        float param = (lo + f) / SAMPLES_PER_SEGMENT;

        // At the far end param reaches segmentCount exactly, so it is capped to the last segment.
        currentPoint = Mathf.Min ((int)param, segmentCount - 1) + 1;
        return GetPointAtParam (param);
    }

    // 在 distance 处朝前看的点 (往前一小段; 超过 total 时沿着终点的方向延长), 给 LookAt 用
    public Vector3 GetForward (float distance, float total)
    {
        float step = Mathf.Max (total * LOOK_AHEAD, 0.001f);
        float ahead = distance + step;
        if (ahead <= total)
            return GetPointAtDistance (ahead);

        Vector3 end = GetPointAtDistance (total);
        Vector3 before = GetPointAtDistance (total - step);
        // Past the end the point is extrapolated along the final chord: with total 100 the step is
        // 1, and distance 99.5 gives end + (end - before) * 0.5.
        return end + (end - before) * ((ahead - total) / step);
    }

    // param: 0 .. segmentCount, 整数部分是段, 小数部分是段内的 t
    private Vector3 GetPointAtParam (float param)
    {
        // The clamp maps param == segmentCount to t = 1 of the last segment instead of reading
        // past the array.
        int segment = Mathf.Clamp ((int)param, 0, segmentCount - 1);
        float t = Mathf.Clamp01 (param - segment);
        return CatmullRom (points [segment], points [segment + 1], points [segment + 2], points [segment + 3], t);
    }

    private static Vector3 CatmullRom (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * ((2f * p1) +
                       (p2 - p0) * t +
                       (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 +
                       (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }
}
