/*
 * Fades the renderer's material by the camera's height above it: full opacity at a gap of
 * MinDistance or less, transparent at MaxDistance or more. With 50 and 20, a 35-unit gap gives
 * alpha (50 - 35) / 30 = 0.5.
 */
using UnityEngine;

public class TransparentDistance : MonoBehaviour
{
    public float MaxDistance = 50f;
    public float MinDistance = 20f;

    public Camera GuiCamera;
    Color color;

    void OnEnable()
    {
        if (GuiCamera == null)
            GuiCamera = Camera.main;
        color = renderer.material.color;
        color.a = 0f;
    }

    void Update()
    {
        float distance = GuiCamera.transform.position.y - transform.position.y;
        distance = Mathf.Min(Mathf.Max(0, distance), MaxDistance);
        float alpha = Mathf.Clamp01((MaxDistance - distance) / (MaxDistance - MinDistance));
        color.a = alpha;
        renderer.material.color = color;
    }
}
