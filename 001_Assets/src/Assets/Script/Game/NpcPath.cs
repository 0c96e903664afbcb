/*
 * Inspector-editable path point: a position plus waitTime, timeCount and curve values.
 */
using System;
using UnityEngine;

[Serializable]
public class NpcPath
{
    public Vector3 pos;

    public float waitTime;

    public float timeCount;

    public PathCurve curve;
}
