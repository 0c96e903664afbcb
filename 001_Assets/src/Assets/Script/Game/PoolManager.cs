using UnityEngine;

// Holds the named object pools of the scene (its child Pool objects, found by their name, e.g. "SplatPool").
public class PoolManager : MonoBehaviour
{
    private static PoolManager instance;

    public static PoolManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(PoolManager)) as PoolManager;
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public Pool GetPool(string poolName)
    {
        Pool[] pools = GetComponentsInChildren<Pool>(true);
        for (int i = 0; i < pools.Length; i++)
        {
            if (pools[i].name == poolName)
                return pools[i];
        }

        Debug.LogError("PoolManager: no pool named '" + poolName + "'");
        return null;
    }
}
