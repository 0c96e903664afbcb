/*
 * Exposes a camera field for the inspector; Start and Update are empty.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
    public Camera grimmyCamera;

    public void Start()
    { 
    }


    void Update()
    {
    }
}
