/*
 * Declares a method accepting a Transform; its body is empty, so calls have no effect.
 */
using UnityEngine;

public class RedirectSelectionEditorBehaviorEditor
{

    public void CustRedirectSelection(Transform transform)
    {
        
    }

}
