using UnityEngine;

#if UNITY_EDITOR

public class ItemSpecial : BaseItem
{
    void OnDrawGizmos()
    {
        if (isDrawFloor)
        {
            Gizmos.color = new Color32(160, 0, 0, 200);
            Gizmos.DrawCube(transform.position - new Vector3(0, 0.01f, 0), new Vector3(4, 0.02f, 4));
        }
    }
}
#else
public class ItemSpecial : BaseItem 
{
}
#endif
