/*
 * Draws scene gizmos in the object's local space: a magenta 3x1x1 box at its origin and a small
 * green box one unit ahead along local +z.
 */
using UnityEngine;

public class ArrowEditorBehavior : MonoBehaviour {
	private void OnDrawGizmos() {
		Gizmos.matrix = transform.localToWorldMatrix;
		
		// drawing estimated width
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube (Vector3.zero, new Vector3(3, 1, 1));
		
		// drawing direction
		Gizmos.color = Color.green;
		Gizmos.DrawCube (new Vector3(0, 0, 1), new Vector3(0.5f, 0.5f, 1));
	}

	private void OnDrawGizmosSelected() {
		OnDrawGizmos();
	}
}
