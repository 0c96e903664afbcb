// Stand-in for NGUI's rectangles and widgets (the NGUI package is not to be had here): a widget keeps its colour
// and alpha, depth and size, and lays itself out against an anchor target. Nothing is drawn.
using UnityEngine;

/// <summary>What a widget and a panel share: an alpha that TweenAlpha drives.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public int depth;
    public int width = 100;
    public int height = 100;

    Transform anchorTarget;
    int anchorLeft, anchorBottom, anchorRight, anchorTop;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    /// <summary>Puts the widget on whole pixels (a sprite also takes its atlas size).</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }

    /// <summary>Anchors all four sides to the target's sides.</summary>
    public void SetAnchor(Transform t) { SetAnchor(t, 0, 0, 0, 0); }

    /// <summary>
    /// Anchors the four sides to the target's sides, each moved by its offset in pixels: the widget takes the
    /// target widget's size grown by the offsets, centred on the target's centre moved by the offsets' middle
    /// (a target without a widget counts as a point). The layout follows the target each frame.
    /// </summary>
    public void SetAnchor(Transform t, int left, int bottom, int right, int top)
    {
        anchorTarget = t;
        anchorLeft = left;
        anchorBottom = bottom;
        anchorRight = right;
        anchorTop = top;
        UpdateAnchor();
    }

    void Update()
    {
        if (anchorTarget != null) UpdateAnchor();
    }

    void UpdateAnchor()
    {
        if (anchorTarget == null) return;
        UIWidget target = anchorTarget.GetComponent<UIWidget>();
        width = (target != null ? target.width : 0) + anchorRight - anchorLeft;
        height = (target != null ? target.height : 0) + anchorTop - anchorBottom;
        Vector3 centre = new Vector3((anchorLeft + anchorRight) * 0.5f, (anchorBottom + anchorTop) * 0.5f, 0f);
        float z = transform.localPosition.z;
        transform.position = anchorTarget.TransformPoint(centre);
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x, p.y, z);
    }
}
