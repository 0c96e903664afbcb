/*
 * Turns this object every frame to face the camera-follow target, fetching that target from
 * CameraFollowPlayer until one is found.
 */
using UnityEngine;

public class NPCLookPlayer : MonoBehaviour
{
    private Transform player;

    void Update()
    {
        if (player)
        {
            transform.LookAt(player);
        }
        else
        {
            player = CameraFollowPlayer.Instance.transform;
        }
    }
}
