/*
 * Build copies each node's world position and rotation into arrays padded with one phantom node at
 * each end, and sets segmentCount. getPointAtTime and getQuaternion both map a time to a segment
 * and a local t through GetSegment, then read four neighbouring entries. Nodes are read only when
 * Setup or the editor gizmo calls Build, so nodes that move later are not followed. Before Setup,
 * or with no nodes, both queries return this object's own transform.
 */
using UnityEngine;

// 沿一串节点的 Hermite 样条 (Unify wiki 的 SplineController 改成按时间查询的版本): Setup 记下节点 (mTransforms,
// 没配置时用子物体) 的世界位置和旋转, 整条样条用 Duration 秒走完 (节点之间时间相同);
// getPointAtTime 给出某一时刻的位置 (曲线经过每个节点), getQuaternion / GetQuaternionAtTime 给出朝向 (节点旋转的 squad 插值).
// 结束镜头 (CameraVersusEndMovie)、关卡地图的镜头 (LevelView) 和自动路段 (RailAutoRoad) 用它.
public class SplineController : MonoBehaviour
{
    /// <summary>
    /// When null or empty, the direct children are used in sibling order.
    /// </summary>
    public Transform[] mTransforms;
    // 走完整条样条的时间
    public float Duration = 10;
    // 编辑器里画样条用的段数
    public float stepCount = 100;

    // 节点, 两头各多一个 (曲线两端的切线用)
    private Vector3[] points;
    private Quaternion[] rotations;
    /// <summary>
    /// This is count - 1 for an open path, count when closed, and 0 for a single node.
    /// </summary>
    private int segmentCount = 0;
    /// <summary>
    /// Only Build reads this, so a change takes effect on the next Setup.
    /// </summary>
    private bool closed = false;

    // autoClose: 最后一个节点再连回第一个节点
    public void Setup (bool autoClose)
    {
        closed = autoClose;
        Build (GetTransforms ());
    }

    public Vector3 getPointAtTime (float time)
    {
        if (points == null)
            return transform.position;
        // A single node gives the padded array [n, n, n], so the point stays at that node.
        if (segmentCount == 0)
            return points [1];

        int segment;
        float t;
        GetSegment (time, out segment, out t);

        Vector3 p0 = points [segment];
        Vector3 p1 = points [segment + 1];
        Vector3 p2 = points [segment + 2];
        Vector3 p3 = points [segment + 3];

        // Catmull-Rom 切线 (tension 0.5)
        Vector3 m1 = 0.5f * (p2 - p0);
        Vector3 m2 = 0.5f * (p3 - p1);

        float t2 = t * t;
        float t3 = t2 * t;
        // Cubic Hermite basis: t = 0 gives p1 and t = 1 gives p2, and the shared tangents keep the
        // curve smooth across segment boundaries.
        return (2 * t3 - 3 * t2 + 1) * p1 + (-2 * t3 + 3 * t2) * p2 + (t3 - 2 * t2 + t) * m1 + (t3 - t2) * m2;
    }

    public Quaternion getQuaternion (float time)
    {
        if (rotations == null)
            return transform.rotation;
        if (segmentCount == 0)
            return rotations [1];

        int segment;
        float t;
        GetSegment (time, out segment, out t);

        Quaternion q0 = rotations [segment];
        Quaternion q1 = rotations [segment + 1];
        Quaternion q2 = rotations [segment + 2];
        Quaternion q3 = rotations [segment + 3];

        // These are control quaternions at both ends of the segment, each built from a node and
        // its two neighbours.
        Quaternion a1 = SquadIntermediate (q0, q1, q2);
        Quaternion a2 = SquadIntermediate (q1, q2, q3);
        return Squad (t, q1, q2, a1, a2);
    }

    public Quaternion GetQuaternionAtTime (float time)
    {
        return getQuaternion (time);
    }

    void OnDrawGizmos ()
    {
        // 编辑时按节点现在的位置画; 运行时画 Setup 记下的样条
        if (!Application.isPlaying || points == null) {
            // In the editor this rebuilds on every draw from the nodes' current positions, using
            // whatever closed was last set.
            Transform[] trans = GetTransforms ();
            if (trans.Length < 2)
                return;
            Build (trans);
        }
        // At least one step, so a zero stepCount still draws a single line.
        int steps = Mathf.Max (1, (int)stepCount);
        Vector3 prevPos = getPointAtTime (0);
        Gizmos.color = Color.red;
        for (int c = 1; c <= steps; c++) {
            Vector3 currPos = getPointAtTime (c * Duration / steps);
            Gizmos.DrawLine (prevPos, currPos);
            prevPos = currPos;
        }
    }

    private Transform[] GetTransforms ()
    {
        if (mTransforms != null && mTransforms.Length > 0)
            return mTransforms;

        Transform[] children = new Transform[transform.childCount];
        for (int i = 0; i < children.Length; i++)
            children [i] = transform.GetChild (i);
        return children;
    }

    private void Build (Transform[] trans)
    {
        int count = trans.Length;
        if (count == 0) {
            points = null;
            rotations = null;
            segmentCount = 0;
            return;
        }

        points = new Vector3[count + 2];
        rotations = new Quaternion[count + 2];
        for (int i = 0; i < count; i++) {
            points [i + 1] = trans [i].position;
            rotations [i + 1] = trans [i].rotation;
        }

        if (closed && count > 1) {
            // 首尾相连: 多一段回到第一个节点
            segmentCount = count;
            // Resize keeps the count + 2 entries already copied. Example with nodes A, B, C:
            // points become [C, A, B, C, A, B], and segment 2 runs from C back to A.
            System.Array.Resize (ref points, count + 3);
            System.Array.Resize (ref rotations, count + 3);
            points [0] = points [count];
            rotations [0] = rotations [count];
            points [count + 1] = points [1];
            rotations [count + 1] = rotations [1];
            points [count + 2] = points [2];
            rotations [count + 2] = rotations [2];
        } else {
            // 两端重复端点
            segmentCount = count - 1;
            // Example with nodes A, B, C: points become [A, A, B, C, C], so each end tangent is
            // half the step to the neighbouring node.
            points [0] = points [1];
            rotations [0] = rotations [1];
            points [count + 1] = points [count];
            rotations [count + 1] = rotations [count];
        }

        // 相邻的四元数取同一半球, 插值才走短的那边
        for (int i = 1; i < rotations.Length; i++) {
            if (Quaternion.Dot (rotations [i - 1], rotations [i]) < 0)
                rotations [i] = Negate (rotations [i]);
        }
    }

    // time 所在的段和段内的 t (0..1); time 限制在 0 .. Duration
    private void GetSegment (float time, out int segment, out float t)
    {
        // Example: Duration 10 with 4 segments gives 2.5 s per segment; time 6 gives param 2.4,
        // which is segment 2 with t 0.4. A Duration of 0 or less pins every query to the start.
        float segmentTime = Duration / segmentCount;
        if (segmentTime <= 0 || time <= 0) {
            segment = 0;
            t = 0;
            return;
        }
        // Times at or past Duration hold the end of the last segment.
        if (time >= Duration) {
            segment = segmentCount - 1;
            t = 1;
            return;
        }

        float param = time / segmentTime;
        segment = Mathf.Min ((int)param, segmentCount - 1);
        t = Mathf.Clamp01 (param - segment);
    }

    #region squad
    private static Quaternion Squad (float t, Quaternion q1, Quaternion q2, Quaternion a1, Quaternion a2)
    {
        // The weight is 0 at both ends, so the result passes exactly through q1 and q2.
        float slerpT = 2.0f * t * (1.0f - t);
        Quaternion p = SlerpNoInvert (q1, q2, t);
        Quaternion q = SlerpNoInvert (a1, a2, t);
        return SlerpNoInvert (p, q, slerpT);
    }

    // q1 的控制点: q1 * exp(-(log(q1^-1 q2) + log(q1^-1 q0)) / 4)
    private static Quaternion SquadIntermediate (Quaternion q0, Quaternion q1, Quaternion q2)
    {
        // The conjugate equals the inverse only for unit quaternions.
        Quaternion q1Inv = Conjugate (q1);
        Quaternion l1 = Log (q1Inv * q2);
        Quaternion l0 = Log (q1Inv * q0);
        Quaternion sum = new Quaternion (-0.25f * (l1.x + l0.x), -0.25f * (l1.y + l0.y), -0.25f * (l1.z + l0.z), 0);
        return q1 * Exp (sum);
    }

    private static Quaternion SlerpNoInvert (Quaternion a, Quaternion b, float t)
    {
        float dot = Quaternion.Dot (a, b);
        // When the absolute dot is near 1, a normalised linear blend is used, because sinTheta
        // below would be near zero. A negative dot is not flipped here; Build has already aligned
        // the node signs.
        if (Mathf.Abs (dot) > 0.9999f)
            return Normalize (new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));

        // Clamped because rounding can push the dot slightly past ±1, where Acos returns NaN.
        float theta = Mathf.Acos (Mathf.Clamp (dot, -1f, 1f));
        float sinTheta = Mathf.Sin (theta);
        float wa = Mathf.Sin ((1 - t) * theta) / sinTheta;
        float wb = Mathf.Sin (t * theta) / sinTheta;
        return new Quaternion (wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
    }

    // 单位四元数的对数: (v * θ / sin θ, 0)
    private static Quaternion Log (Quaternion q)
    {
        float vLength = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z);
        // A near-identity rotation has a near-zero log, and this check also avoids dividing by
        // vLength.
        if (vLength < 0.000001f)
            return new Quaternion (0, 0, 0, 0);
        // For a unit quaternion, Atan2 of the vector length and w gives half the rotation angle.
        float theta = Mathf.Atan2 (vLength, q.w);
        float k = theta / vLength;
        return new Quaternion (q.x * k, q.y * k, q.z * k, 0);
    }

    // 纯四元数 (v, 0) 的指数: (v / |v| * sin |v|, cos |v|)
    private static Quaternion Exp (Quaternion q)
    {
        float theta = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z);
        // A zero vector exponentiates to identity, and this check also avoids dividing by theta.
        if (theta < 0.000001f)
            return Quaternion.identity;
        float k = Mathf.Sin (theta) / theta;
        return new Quaternion (q.x * k, q.y * k, q.z * k, Mathf.Cos (theta));
    }

    private static Quaternion Conjugate (Quaternion q)
    {
        return new Quaternion (-q.x, -q.y, -q.z, q.w);
    }

    private static Quaternion Negate (Quaternion q)
    {
        return new Quaternion (-q.x, -q.y, -q.z, -q.w);
    }

    private static Quaternion Normalize (Quaternion q)
    {
        float length = Mathf.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return length > 0 ? new Quaternion (q.x / length, q.y / length, q.z / length, q.w / length) : Quaternion.identity;
    }
    #endregion
}
