/*
 * Copies the introduction segment's position and rotation onto this object every frame, both in
 * the editor and in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IntroductionContainer : MonoBehaviour
{
	public Transform introductionSegmentTransform;

	public void Update() {
		if( introductionSegmentTransform ) {
			transform.position = introductionSegmentTransform.position;
			transform.rotation = introductionSegmentTransform.rotation;
		}
	}
}
