/*
 * Checks trigger entrants for a PlayerAvatar, taking no action either way.
 */
using UnityEngine;

public class NpcTrigger : MonoBehaviour
{
    public Avatar avatar;

    void OnTriggerEnter(Collider other)
    {
        PlayerAvatar player = other.GetComponent<PlayerAvatar>();
        if (player)
        {
        }
    }
}
