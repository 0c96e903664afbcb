/*
 * Keeps the camera on this object matching MainCamera's field of view, position and rotation,
 * copying them once in Start and again every Update.
 */
using UnityEngine;

public class ReplicateCameraMovement : MonoBehaviour {

  public Camera MainCamera;
  private Camera guiCamera;
  
  void Start() {
    guiCamera = GetComponent<Camera>();
    guiCamera.fieldOfView = MainCamera.fieldOfView;
    guiCamera.transform.position = MainCamera.transform.position;
    guiCamera.transform.rotation = MainCamera.transform.rotation;
  }
  

  void Update () {
    guiCamera.fieldOfView = MainCamera.fieldOfView;
    guiCamera.transform.position = MainCamera.transform.position;
    guiCamera.transform.rotation = MainCamera.transform.rotation;
  }
}
