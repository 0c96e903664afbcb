/*
 * Keeps a board mesh reference and draws a yellow editor gizmo.
 */
using UnityEngine;

public class AvatarSnowboard : MonoBehaviour
{
    public GameObject mesh;

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 0.025f);
    }
}
