/*
 * Declares a method taking vertices plus face and outline colours; its body draws nothing.
 */
using UnityEngine;

public class ItemsBundleEditor
{
    public void DrawSolidRectangleWithOutline(Vector3[] verts, Color faceColor, Color outlineColor)
    {
    }

}
