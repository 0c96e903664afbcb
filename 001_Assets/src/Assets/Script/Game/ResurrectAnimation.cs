/*
 * Plays a small show-and-hide animation while the avatar is resurrecting. Each frame it checks
 * whether the avatar's state machine is in the resurrect state and the resurrected flag is set. On
 * entering, it activates the model and its camera, scales the model up from zero over scaleTime
 * and then holds in Rotating. Once the condition ends it scales the model back down from wherever
 * it is and deactivates both.
 */
using UnityEngine;

public class ResurrectAnimation : MonoBehaviour {

  public void Awake(){
    avatarStateMachine = CharHelper.GetAvatar().avatarStateMachine;
    avatarFlags = CharHelper.GetAvatarFlags();
    animationTransform.gameObject.SetActive(false);
    animationCamera.gameObject.SetActive(false);
  }

  public void Update(){
    if(avatarStateMachine.GetCurrentState() == ActionCode.resurrect && avatarFlags.resurrected){
      if(state == AnimationState.None){
        state = AnimationState.Intro;
        animationTransform.gameObject.SetActive(true);
        animationCamera.gameObject.SetActive(true);
      }
    }else{
      if(state != AnimationState.None){
        state = AnimationState.Outro;
      }
    }

    switch(state){
      case AnimationState.Intro:
        // The step is deltaTime / scaleTime; for example, with 0.2s and a 0.02s frame the scale
        // grows by 0.1 per frame and is full after 10 frames.
        modelScale += Time.deltaTime * (1.0f/scaleTime);
        if(modelScale >= 1.0f){
          modelScale = 1.0f;
          state = AnimationState.Rotating;
        }
        animationTransform.localScale = Vector3.one * modelScale;
        break;
      case AnimationState.Rotating:
        break;
      case AnimationState.Outro:
        modelScale -= Time.deltaTime * (1.0f/scaleTime);
        if(modelScale <= 0.0f){
          modelScale = 0.0f;
          state = AnimationState.None;
          animationTransform.gameObject.SetActive(false);
          animationCamera.gameObject.SetActive(false);
        }
        animationTransform.localScale = Vector3.one * modelScale;
        break;
    }
  }

  public Camera animationCamera;
  public Transform animationTransform;
  public float scaleTime = 0.2f;
  private float modelScale;
  private AvatarStateMachine avatarStateMachine;
  private AvatarFlags avatarFlags;
  private AnimationState state = AnimationState.None;

  private enum AnimationState{
    None,
    Intro,
    Rotating,
    Outro
  }
}
