/*
 * Enables the assigned UIManager on start, then switches itself off.
 */
using UnityEngine;

public class UIStartup : MonoBehaviour
{
    public UIManager mgr;


    void Start()
    {
        mgr.enabled = true;
        this.enabled = false;
    }
}
