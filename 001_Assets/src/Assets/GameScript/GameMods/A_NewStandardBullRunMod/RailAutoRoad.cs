/*
 * Positions the control-point transforms of a SplineController from a rail segment's path and
 * rebuilds the spline. This happens both when the segment is drawn in the editor and when it joins
 * the current path. Avatar hits have no effect.
 */
using UnityEngine;
using Howin.CSVData;
public class RailAutoRoad : RailBase 
{
    public SplineController spline;
    private float distanceTotal = 0f;
    //在第一次创建segment的时候设置的参数
    public override void DrawEditorRail(SegmentItemReferenceRail itemReference)
    {
        base.DrawEditorRail(itemReference);
        InitSpline(itemReference.path, itemReference.splineStepCount);
    }
    //把segment加入currentpath的时候设置的参数
    public override void InitRail(SegmentItemReferenceRail itemReference)
    {
        base.InitRail(itemReference);
        InitSpline(itemReference.path, itemReference.splineStepCount);
    }

    protected override void OnReset()
    {
        base.OnReset();
    }
    /// <summary>
    /// With fewer than two points the spline is left as it was. Existing child transforms are
    /// reused in order, and empty GameObjects are added when the path is longer; extra children
    /// stay in the hierarchy but are left out of mTransforms.
    /// </summary>
    void InitSpline(SegmentItemReferenceRailPoint[] path, float stepCount)
    {
        if (path.Length < 2)
        {
            return;
        }
        int i = 0;
        Transform[] transforms = new Transform[path.Length];
        int childrenTFCount = spline.transform.childCount;
        for (i = 0; i < transforms.Length; i++)
        {
            if (i < childrenTFCount)
            {
                transforms[i] = spline.transform.GetChild(i);
            }
            else
            {
                Transform newTF = new GameObject().transform;
                newTF.parent = spline.transform;
                transforms[i] = newTF;
            }
        }
        distanceTotal = 0;
        for (i = 0; i < transforms.Length; i++)
        {
            transforms[i].localPosition = path[i].position;
            transforms[i].localRotation = path[i].rotation;
            if (i > 0)
            {
                // distanceTotal adds up the straight gaps between consecutive points, not the
                // length of the curve.
                distanceTotal += Vector3.Distance(transforms[i - 1].localPosition, transforms[i].localPosition);
            }
        }
        spline.mTransforms = transforms;
        // Step count is held between 1 and 100 per unit of Duration: with Duration 2, a request of
        // 500 becomes 200.
        spline.stepCount = Mathf.Clamp(stepCount, 1, spline.Duration / 0.01f);
        spline.Setup(false);
    }
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
    }
    bool CheckRail()
    {
        return true;
    }
}
