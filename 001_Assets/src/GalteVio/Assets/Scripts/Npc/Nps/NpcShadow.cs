/*
 * Keeps a blob shadow on the ground under an NPC's body joint and fades it with distance from the
 * player avatar. Start turns the object off on low quality, or caches the mesh, renderer and
 * squared radii. While the NPC is within reach, Update raycasts down from the joint, moves, tilts
 * and scales the shadow at the hit, and writes one alpha into every vertex color in the fade band.
 */
using UnityEngine;

public class NpcShadow : MonoBehaviour
{

    public GameObject bodyJoint;
    public float visibleRadius = 150;
    public float alphaThresholdDistance = 50;

    private Transform bodyTransform;
    private Transform trans;
    private Color32[] vColors;
    private Mesh shadowMesh;
    private Renderer shadowRenderer;
    private Vector3 originalScale;
    private float fullVisibleSqr;
    private float visibleRadiusSqr;

    public void Start()
    {
        if (QualityManager.GetQuality() == Quality.LOW)
        {
            gameObject.SetActive(false);
        }
        else
        {
            bodyTransform = bodyJoint.transform;
            trans = transform;
            originalScale = trans.localScale;

            if (GetComponent<MeshFilter>() == null ||
                GetComponent<MeshRenderer>() == null)
                Debug.LogError("Shadow needs mesh filter and renderer");

            shadowMesh = GetComponent<MeshFilter>().mesh;
            shadowRenderer = renderer;

            int vertexCount = shadowMesh.vertexCount;
            vColors = new Color32[vertexCount];
            // Squared radii let Update compare distances without a square root; the defaults give
            // 40000 and 22500.
            fullVisibleSqr = (visibleRadius + alphaThresholdDistance) * (visibleRadius + alphaThresholdDistance);
            visibleRadiusSqr = visibleRadius * visibleRadius;
        }
    }

    public void Update()
    {

        if (PauseManager.Pause)
            return;

        float distanceToPlayerSqr = (trans.position - CharHelper.GetAvatarPosition()).sqrMagnitude;
        bool visible = false;

        if (distanceToPlayerSqr < fullVisibleSqr)
        {

            RaycastHit hit;

            // No hit within 50 units on the masked layers leaves visible false, which hides the
            // renderer below.
            visible = Physics.Raycast(bodyTransform.position, -Vector3.up, out hit, 50, 10241);

            if (visible)
            {

                trans.position = hit.point + hit.normal * 0.01f;
                trans.up = hit.normal;
                // Higher means bigger: 1 unit up gives 1.1 times the original scale, and about
                // 3.16 units or more caps it at double.
                trans.localScale = originalScale * (1 + Mathf.Clamp((hit.distance * hit.distance) / 10, 0, 1));

                if (distanceToPlayerSqr > visibleRadiusSqr)
                {
                    // With defaults, 175 units away gives alpha 1 - 25/50 = 0.5, byte 127; inside
                    // the visible radius the colors keep their last value.
                    float alpha = 1 - Mathf.Clamp01((Mathf.Sqrt(distanceToPlayerSqr) - visibleRadius) / alphaThresholdDistance);
                    Color32 color = new Color32(255, 255, 255, (byte)(alpha * 255));

                    for (int i = 0; i < vColors.Length; i++)
                        vColors[i] = color;

                    shadowMesh.colors32 = vColors;
                }
            }

        }

        if (shadowRenderer.enabled != visible)
            shadowRenderer.enabled = visible;
    }
}
