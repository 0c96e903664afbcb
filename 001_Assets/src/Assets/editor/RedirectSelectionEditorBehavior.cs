/*
 * Runs in edit mode and, on every Update and gizmo pass, has a lazily created
 * RedirectSelectionEditorBehaviorEditor redirect selection for this object's transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RedirectSelectionEditorBehavior : MonoBehaviour {

	private RedirectSelectionEditorBehaviorEditor gameEditor = null;
	
	// Update is called once per frame
	public void Update () {
		RedirectSelection();
	}

	public void OnDrawGizmos() {
		RedirectSelection();
	}

	public void OnDrawGizmosSelected() {
		RedirectSelection();
	}

	private void RedirectSelection() {
		if ( gameEditor == null ) {
			gameEditor = new RedirectSelectionEditorBehaviorEditor();
		}
		gameEditor.CustRedirectSelection( this.transform );
	}
}
