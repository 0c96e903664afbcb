/*
 * Moves a particle emitter along a Spline once every timeLength seconds, with offset choosing the
 * starting fraction of the cycle. For example, timeLength 3 and offset 0.25 start it 0.75 s in, a
 * quarter of the way along the spline, with a 2.25 s start lifetime. After each full cycle it
 * jumps back to the start and the system restarts with full lifetime.
 */
using UnityEngine;

public class RailParticleEffect : MonoBehaviour
{
    [HideInInspector]
    public Spline spline = null;
    public float offset = 0f;
    public float timeLength = 3.0f;
    private ParticleSystem ps;
    private Transform trans;
    private float s = 0;

    public void Start ()
    {
        trans = transform;
        ps = GetComponent<ParticleSystem> ();
        Init ();
    }

    public void Init ()
    {
        s = offset * timeLength;
        ps.startLifetime = timeLength * (1.0f - offset);
        ps.time = s;
    }

    void Update ()
    {
        if (spline != null) {
            s += Time.deltaTime;
            float distance = s / timeLength * spline.lengthTotal;
            trans.localPosition = spline.GetPointAtDistance(distance);
            trans.LookAt (spline.GetForward(distance, spline.lengthTotal));
            if (s > 1 * timeLength) {
                s = 0;
                ps.Stop ();
                ps.Clear ();
                ps.Play ();
                ps.startLifetime = timeLength;
            }
        }
    }
}
