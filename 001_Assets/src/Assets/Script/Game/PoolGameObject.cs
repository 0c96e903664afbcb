using UnityEngine;

// An object handed out by a Pool; Recycle gives it back to its pool.
public class PoolGameObject : MonoBehaviour
{
    [HideInInspector]
    public Pool pool;

    public void Recycle()
    {
        pool.Recycle(this);
    }
}
