/*
 * Base movie handler: MovieEnd disables the Animator that GetAnim fetches once and caches, and
 * GotoStop is an empty hook for subclasses.
 */
using UnityEngine;

public class MovieEndHandler : MonoBehaviour {

    private Animator anim;

    protected virtual void MovieEnd()
    {
        GetAnim().enabled = false;
    }

    protected Animator GetAnim()
    {
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
        return anim;
    }

    public virtual void GotoStop()
    {
        
    }

}
